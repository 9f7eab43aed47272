/*
 * Connects in-app purchases and a service login to the template tree. OnSetup adds a Payment and a
 * ServiceCenter component to this game object, reads the store-level ids, hooks Payment's success
 * and failure events to the private handlers, and starts authentication with a callback that does
 * nothing. OnStart builds the product map from TemplateField children and passes it to
 * Payment.Initialize, so Buy finds no products until OnStart has run. Progress and results are
 * shown as text through OutMessage.
 */
using OnePF;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TemplateMarket : TemplateBase
{
    /// <summary>
    /// One product's ids for both stores, plus an optional expression to run once the purchase
    /// succeeds; the achievement and leaderboard templates reuse it for their ids.
    /// </summary>
    public class Identity
    {
        public string PlayMarket;
        public string GameCenter;
        /// <summary>
        /// Null when the field has no onbought attribute, and the success handler then does nothing
        /// more.
        /// </summary>
        public IExpression OnBuyed;
    }

    ///////////////////////
    // Property
    ///////////////////////

    public ServiceCenter ServiceCenter { get; private set; }

    ///////////////////////
    // Methods
    ///////////////////////

    private Payment mPayment;
    /// <summary>
    /// Keyed by each TemplateField's name attribute; OnStart replaces the whole dictionary.
    /// </summary>
    private Dictionary<string, Identity> mIdentities = new Dictionary<string, Identity>();
    /// <summary>
    /// Store-level ids rather than a product: PlayMarket becomes the first argument of
    /// Payment.Initialize, and GameCenter is only stored.
    /// </summary>
    private Identity mMarket = new Identity();

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        // инициализация различных сторон
        mPayment = gameObject.AddComponent<Payment>();

        // заполняем название товара
        var market = tag.FindAttribute("gamecenter");

        if (market != null)
        {
            mMarket.GameCenter = market.Value;
        }


        var playmarket = tag.FindAttribute("playmarket");

        if (playmarket != null)
        {
            mMarket.PlayMarket = playmarket.Value;
        }

        // The handlers are attached during setup, so they are in place before OnStart calls
        // Payment.Initialize.
        mPayment.OnPurchaseSucceded += (p) =>
        {
            PurchaseSucceededHandler(p);
        };

        mPayment.OnPurchaseFailed += (errorCode, error) =>
        {
            PurchaseFailedHandler(errorCode, error);
        };

        ServiceCenter = gameObject.AddComponent<ServiceCenter>();

        // The result is ignored here because Buy checks IsAuthenticated again and retries the
        // login when needed.
        ServiceCenter.Authenticate((success) =>
        {
        });
    }

    public override void OnStart()
    {
        mIdentities = CollectIdentities(this);

        // initialize play market
        mPayment.Initialize(mMarket.PlayMarket, mIdentities.Values.Select(i => i.PlayMarket));

        print("--------------------");
        foreach (var pair in mIdentities)
        { 
            Debug.LogFormat("TemplateMarket.OnStart: {0},{1},{2}", pair.Key, pair.Value.PlayMarket, pair.Value.GameCenter);
        }

        OutMessage("EXECUTED");
    }

    public void Buy(string name)
    {
        // With no products at all, for example when Buy runs before OnStart, this gives a clearer
        // log than the missing-key message below.
        if (!mIdentities.Any())
        {
            Debug.LogError("TemplateMarket.Buy: Identities are empty");
            return;
        }

        if (!mIdentities.ContainsKey(name))
        {
            Debug.LogErrorFormat("TemplateMarket.Buy: Following identity is not found: {0}", name);
            return;
        }

        // выполняем покупку
        OutMessage(string.Format("Buy: {0};", name));

        // "Buy: finish" only means BuyProduct was called; whether the purchase completed is
        // reported later through PurchaseSucceededHandler or PurchaseFailedHandler.
        if (ServiceCenter.IsAuthenticated)
        {
            mPayment.BuyProduct(mIdentities[name].PlayMarket);

            Debug.LogFormat("TemplateMarket.Buy: {0},{1},{2}", name, mIdentities[name].PlayMarket, mIdentities[name].GameCenter);
            OutMessage(string.Format("Buy: finish {0};", name));
        }
        else
        {
            // The purchase starts inside the callback only when login succeeds; otherwise just an
            // error text is shown.
            ServiceCenter.Authenticate((success) =>
            {
                if (success)
                {
                    mPayment.BuyProduct(mIdentities[name].PlayMarket);

                    Debug.LogFormat("TemplateMarket.Buy: {0},{1},{2}", name, mIdentities[name].PlayMarket, mIdentities[name].GameCenter);
                    OutMessage(string.Format("Buy: finish {0};", name));
                }
                else
                {
                    OutMessage(string.Format("ERROR: buy autent fail"));
                }
            });
        }
    }

    /// <summary>
    /// Static so the achievement and leaderboard templates can build their maps from their own
    /// children; a later field with the same name overwrites an earlier one, and onbought
    /// expressions are created with the given root as context.
    /// </summary>
    public static Dictionary<string, Identity> CollectIdentities(TemplateBase root)
    {
        var identities = new Dictionary<string, Identity>();

        var temps = root.FindAllTemplates<TemplateField>();

        foreach (var temp in temps)
        {
            identities[temp.Pairs["name"]] = new Identity
            {
                PlayMarket = temp.Pairs["playmarket"],
                GameCenter = temp.Pairs["gamecenter"],
                OnBuyed = temp.Pairs.ContainsKey("onbought") ? Expression.Create(root, temp.Pairs["onbought"]) : null
            };
        }

        return identities;
    }

    private void PurchaseSucceededHandler(OnePF.Purchase p)
    {
        OutMessage(string.Format("PurchaseSucceededHandler"));

        // A sku matches either store id; if several identities share it, the first one the
        // dictionary enumerates wins.
        var identity = mIdentities.Values.Where(i => i.GameCenter == p.Sku || i.PlayMarket == p.Sku).FirstOrDefault();

        if (identity != null)
        {
            if (identity.OnBuyed != null) identity.OnBuyed.Execute();
        }
        else
        {
            // Logs this game object's name next to the unmatched sku.
            Debug.LogFormat("TemplateMarket.PurchaseSucceededHandler: not possible ot finde good '{0}' in '{1}' ", name, p.Sku);
        }
    }

    private void PurchaseFailedHandler(int errorCode, string error)
    {
        OutMessage(string.Format("PurchaseFailedHandler: {0}, {1};", errorCode, error));
    }

    /// <summary>
    /// Searches from the root for "Panel.Test" and then its "Label"; when either is missing the
    /// message is dropped silently.
    /// </summary>
    public static void OutMessage(string text)
    {
        var panel = TemplateRoot.Instance.FindTemplate<TemplatePanel>("Panel.Test");
        if (panel == null) return;

        var label = panel.FindTemplate<TemplateLabel>("Label");
        if (label != null) label.Value = text;
    }
}
