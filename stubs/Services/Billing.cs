// Stand-in for the store's billing service (not rebuilt): every purchase answers unpaid. Only a
// test's own call to SetPaidForTest makes it answer paid.
using System;
using StandIn;

public static class Billing
{
    static bool paid;

    static Billing() { Engine.Cleared += () => paid = false; }

    public static void SetPaidForTest(bool value) { paid = value; }

    /// <summary>Asks the store to buy the product; true when it was paid.</summary>
    public static bool Purchase(string productId)
    {
        Console.WriteLine("Billing: purchase " + productId + (paid ? " paid" : " not paid"));
        return paid;
    }
}
