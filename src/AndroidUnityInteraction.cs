using UnityEngine;

/// <summary>
/// Android unity interaction.
/// </summary>
public class AndroidUnityInteraction : MonoBehaviour
{
    /// <summary>
    /// Is delete data.
    /// 提测时改为false
    /// </summary>
    public bool isDeleteData = false;
    public GAMETYPE gt;
    public GameObject go;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start ()
    {
        // When ticked in the inspector, every saved PlayerPrefs key is wiped on each launch.
        if(isDeleteData) {
            PlayerPrefs.DeleteAll();
        }
        // Survives the level load below, so calls from the Android host still reach this object.
        DontDestroyOnLoad (this);
        Exchange.GT = gt;
        // Any other game type loads no scene and stays here.
        if (gt == GAMETYPE.HDC) {
            Application.LoadLevel ("hdc_home");
        } else if (gt == GAMETYPE.TKC) {
            Application.LoadLevel ("tkc_home");
        }
    }

    #region  安卓调用unity
    /// <summary>
    /// Uts the ashow table screen.
    /// </summary>
    /// <param name="e">e.</param>
    public void UTAshowTableScreen(string e) {
        UnityControl.SendShowTableScreen(e);
    }
    public void UTAshowExitAD() {
        UnityControl.SendShowExitAD();
    }
    #endregion

    #region 支付返回
    GameObject payCallBackGO;
    string payCallBackName;

    #endregion
}
