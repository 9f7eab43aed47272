/*
 * Grants fixed sardine rewards for sharing, subscribing and leaving feedback, and shows the
 * amounts in UI labels. Init writes the prices into the three offer labels. Each Button method
 * adds its reward to the ScoresController total and writes the amount into the thanks-dialog
 * label, and only sharing also advances an achievement counter.
 */
using UnityEngine;

public class BonusPriceController : MonoBehaviour {
    #region VARIABLES

    public static BonusPriceController Instance;
    public UILabel LabelsPriceDialogTanks;

    public UILabel LabelsPriceSubscribe;
    public UILabel LabelsPriceFeedback;
    public UILabel LabelsPriceShare;

    public int PriceSubscribe = 2000;
    public int PriceFeedback = 2000;
    public int PriceShare = 500;

    #endregion

    #region PUBLIC METHODS

    /// <summary>
    /// Replaces the "&lt;price&gt;" token in each label's current text; once replaced the token is
    /// gone, so a later call leaves the labels as they are.
    /// </summary>
    public void Init() {
        LabelsPriceShare.text = LabelsPriceShare.text.Replace("<price>", PriceShare.ToString());
        LabelsPriceFeedback.text = LabelsPriceFeedback.text.Replace("<price>", PriceFeedback.ToString());
        LabelsPriceSubscribe.text = LabelsPriceSubscribe.text.Replace("<price>", PriceSubscribe.ToString());
    }

    #endregion

    #region MonoBehaviour callbacks

    void Awake() {
        Instance = this;
    }

    #endregion

    #region Callbacks

    public void ButtonShare() {
        // Reads the total and then writes it back raised by the reward, e.g. 1000 sardines plus a
        // share reward of 500 stores 1500.
        ScoresController.Instance.SetTotalSardins(ScoresController.Instance.GetTotalSardins() + PriceShare);
        LabelsPriceDialogTanks.text = PriceShare.ToString();
        AchievementsController.Instance.UpParameterForPosts();
    }

    public void ButtonSubscribe() {
        ScoresController.Instance.SetTotalSardins(ScoresController.Instance.GetTotalSardins() + PriceSubscribe);
        LabelsPriceDialogTanks.text = PriceSubscribe.ToString();
    }

    public void ButtonFeedback() {
        ScoresController.Instance.SetTotalSardins(ScoresController.Instance.GetTotalSardins() + PriceFeedback);
        LabelsPriceDialogTanks.text = PriceFeedback.ToString();
    }

    #endregion
}
