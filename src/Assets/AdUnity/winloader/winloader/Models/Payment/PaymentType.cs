/*
 * String identifiers for payment methods, passed as the payment value to AEPayment.ExpressCheckout
 * and on into the AE store checkout URL. AllPayments lists all nine methods other than Unknown,
 * and AEStorePayments lists the seven of them that the AE store takes, leaving out ChinamobileSMS
 * and Microsoft.
 */
using System.Collections.Generic;

/// <summary>
/// 支付方式
/// </summary>
public static class PaymentType
{
    /// <summary>
    /// Belongs to neither list.
    /// </summary>
    public const string Unknown = "payment_unknown";

    public const string ChinamobileSMS = "payment_chinamobilesms";

    public const string Microsoft = "payment_microsoft";

    public const string Paypal = "payment_paypal";

    public const string Alipay = "payment_alipay";

    public const string BankCard = "payment_bankcard";

    public const string CreditCard = "payment_creditcard";

    public const string ChinamobileCard = "payment_chinamobilecard";

    public const string ChinatelecomCard = "payment_chinatelecomcard";

    public const string ChinaunicomCard = "payment_chinaunicomcard";

    /// <summary>
    /// Callers receive the methods in this order.
    /// </summary>
    private static List<string> allPayments = new List<string>{ ChinamobileSMS,
                                                                Microsoft,
                                                                Paypal,
                                                                Alipay,
                                                                BankCard,
                                                                CreditCard,
                                                                ChinamobileCard,
                                                                ChinatelecomCard,
                                                                ChinaunicomCard };

    private static List<string> aeStorePayments = new List<string>{ Paypal,
                                                                    Alipay,
                                                                    BankCard,
                                                                    CreditCard,
                                                                    ChinamobileCard,
                                                                    ChinatelecomCard,
                                                                    ChinaunicomCard };

    /// <summary>
    /// Returns a new array on each access, so callers may change it without affecting the list.
    /// </summary>
    public static string[] AllPayments
    {
        get { return allPayments.ToArray(); }
    }

    /// <summary>
    /// Like AllPayments, this returns a fresh copy each time.
    /// </summary>
    public static string[] AEStorePayments
    {
        get { return aeStorePayments.ToArray(); }
    }
}
