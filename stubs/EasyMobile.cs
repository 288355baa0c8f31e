// Stand-in for EasyMobile (game services sign-in, saved games and the in-app store): there is no
// service here, so nobody is signed in and the store answers unpaid, unless a test's own call
// sets SignedIn or Pays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
    public static class GameServices
    {
        // Test hook: true signs the player in.
        public static bool SignedIn;

        public static void Init()
        {
            Debug.Log("GameServices.Init: no game service here, not signed in");
        }

        public static bool IsInitialized()
        {
            return SignedIn;
        }

        public static class SavedGames
        {
            // What each saved game holds, by name.
            public static readonly Dictionary<string, byte[]> Written = new Dictionary<string, byte[]>();

            public static void OpenWithAutomaticConflictResolution(string name, Action<SavedGame, string> callback)
            {
                callback(new SavedGame { Name = name }, null);
            }

            public static void WriteSavedGameData(SavedGame savedGame, byte[] data, Action<SavedGame, string> callback)
            {
                Written[savedGame.Name] = data;
                callback(savedGame, null);
            }
        }
    }

    public class SavedGame
    {
        public string Name;
    }

    public class IAPProduct
    {
        public string Id;
        public float Price;
        public string Currency;
    }

    public static class InAppPurchasing
    {
        // Test hook: true makes every purchase pay, at 1.99 USD.
        public static bool Pays;

        public static void Purchase(string productId, Action<IAPProduct> completed, Action<IAPProduct> failed)
        {
            IAPProduct product = new IAPProduct { Id = productId, Price = 1.99f, Currency = "USD" };
            Debug.Log("InAppPurchasing.Purchase " + productId + (Pays ? ": paid" : ": unpaid"));
            if (Pays)
                completed(product);
            else
                failed(product);
        }
    }
}
