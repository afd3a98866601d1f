// Stand-in for the billing and sign-in SDK (RiseSdk, RiseSdkListener): payments are always offered; each answer
// comes on the next frame. A payment answers unpaid (0) unless a test called EngineHost.PayNextPurchase() (1, once);
// a sign-in answers failure.
using System;
using UnityEngine;

public class RiseSdk
{
    private static readonly RiseSdk s_Instance = new RiseSdk();

    public static RiseSdk Instance { get { return s_Instance; } }

    public bool IsPayEnabled() { return true; }

    public void Pay(int billingId)
    {
        int resultCode = EngineHost.payNext ? 1 : 0;
        EngineHost.payNext = false;
        Engine.AnswerNextFrame(delegate { RiseSdkListener.AnswerPayment(resultCode, billingId); });
    }

    public void Login()
    {
        Engine.AnswerNextFrame(delegate { RiseSdkListener.AnswerSignIn(false, 0, 0); });
    }
}

public static class RiseSdkListener
{
    // (resultCode, billingId); resultCode 1 means paid.
    public static event Action<int, int> OnPaymentEvent;

    // (success, eventType, extra)
    public static event Action<bool, int, int> OnSNSEvent;

    internal static void Clear()
    {
        OnPaymentEvent = null;
        OnSNSEvent = null;
    }

    internal static void AnswerPayment(int resultCode, int billingId)
    {
        if (OnPaymentEvent != null) OnPaymentEvent(resultCode, billingId);
    }

    internal static void AnswerSignIn(bool success, int eventType, int extra)
    {
        if (OnSNSEvent != null) OnSNSEvent(success, eventType, extra);
    }
}
