/*
 * Delegate types for ad events; AeAdContrl's LoadingFailed field uses AEAdLoadingFailedHandler to
 * pass the failed ad type and its exception.
 */
using System;
using System.Runtime.CompilerServices;

public delegate void AEAdClickedHandler(object sender, string source);

public delegate void AEAdLoadedHandler(AEAdType adType);

public delegate void AEAdLoadingFailedHandler(AEAdType adType, Exception e);

public delegate void AEAdLogHandler(string message);
