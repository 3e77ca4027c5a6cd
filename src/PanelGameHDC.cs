/*
 * Drives the ship-selection scene: a row of ships slides left and right, a tapped unlocked ship is
 * enlarged so it can be painted from a colour palette, and a map panel then launches the chosen
 * level. The integer state tracks the stage (0 browse, 1 paint, 2 map select), and currentShipNum,
 * currentShip and currentRealShip carry the choice between the handlers. init lays out ships and
 * lock icons from PlayerPrefs and ExchangeHDC.shipNum. onShip must run before onButtonRight,
 * onButtonLeft or onButtonMap, because those use currentShip. On a map tap the painted ship
 * survives the scene load through ExchangeHDC.ship.
 */
using UnityEngine;
using DG.Tweening;
using HDC;

public class PanelGameHDC : MonoBehaviour
{
    public static float mapW = 30;
    public static float mapH = 30;

    public GameObject panelLoadingInstantiate;

    public GameObject panelSelectMap;
    public GameObject selectMapBg;
    public GameObject selected;

    public GameObject[] buttonColor;
    public GameObject[] ships;
    public GameObject buttonColorCurrent;
    public GameObject content;
    public GameObject panelScroll;
    public GameObject buttonR;
    public GameObject buttonL;
    public GameObject buttonLL;
    public GameObject buttonRR;
    public GameObject down;

    public GameObject wave1;
    public GameObject wave2;

    /// <summary>
    /// 1-based index into ships of the ship centred on screen; init copies it from
    /// ExchangeHDC.shipNum and the arrow handlers step it by one.
    /// </summary>
    public int currentShipNum = 1;
    private GameObject currentShip;
    private GameObject currentRealShip;

    /// <summary>
    /// Resting y of the bottom bar, read in init before the bar is parked at y = -6; onShip slides
    /// the bar back up to this value.
    /// </summary>
    private float downY;

    //状态0为选船界面，1为涂色界面，
    //2,为地图选择界面
    private int state;
    void Start()
    {
        init();
    }

    private void onKeyCode(KeyCode kc)
    {
        if (kc == KeyCode.Escape || kc == KeyCode.A)
        {
            if (state == 0 | state == 2)
            {
                onButtonHome();
            }
            else if (state == 1)
            {
                onButtonHome();
            }
        }
    }

    void Update()
    {

    }
    private void init()
    {

        UnityControl.SendShowTableScreen(TableScreenEnum.MAP.ToString());

        HDC.AudioManagerScript.getInstance().playBGMap(true);
        keyMonitor.getInstance().CurrentReceiver = gameObject;
        // Each anchor fixes its screen-relative position once and is then disabled, so the tweens
        // used later can move these objects without the anchor resetting them.
        down.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();
        down.GetComponent<tk2dCameraAnchor>().enabled = false;

        buttonR.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();
        buttonR.GetComponent<tk2dCameraAnchor>().enabled = false;

        buttonL.GetComponent<tk2dCameraAnchor>().ForceUpdateTransform();
        buttonL.GetComponent<tk2dCameraAnchor>().enabled = false;

        downY = down.transform.localPosition.y;
        // Putting the outer arrows under the bar makes them travel with it whenever it moves
        // between -6 and downY.
        buttonLL.transform.parent = down.transform;
        buttonRR.transform.parent = down.transform;
        down.transform.localPosition = new Vector3(0, -6, 0);
        // The two waves slide in opposite directions for 4 seconds each and restart endlessly.
        wave1.transform.DOLocalMoveX(13.8f, 4f).SetLoops(-1);
        wave2.transform.DOLocalMoveX(-13.8f, 4f).SetLoops(-1);


        for (int i = 1; i <= ships.Length; i++)
        {
            // A random start delay of 0.1 to 0.3 seconds offsets each ship's sway and bob loops
            // from the others.
            float time = UnityEngine.Random.Range(0.1f, 0.3f);
            ships[i - 1].transform.Find("ship" + i).transform.localEulerAngles = new Vector3(0, 0, -5);
            ships[i - 1].transform.Find("ship" + i).transform.DOLocalRotate(new Vector3(0, 0, 5), 2.6f).SetDelay(time).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            ships[i - 1].transform.Find("ship" + i).transform.DOLocalMoveY(0.1f, 0.7f).SetRelative().SetDelay(time).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            ships[i - 1].transform.GetComponent<tk2dUIItem>().OnClickUIItem += onShip;
            // Ships before the saved one wait off screen at x = -9, later ones at x = 9, and the
            // saved one sits at 0; with shipNum 2 of 3, ship1 is at -9, ship2 at 0 and ship3 at 9.
            // The arrow handlers rely on this layout.
            if (i > ExchangeHDC.shipNum)
            {
                ships[i - 1].transform.localPosition = new Vector3(9, 0, -0.5f);
            }
            else if (i < ExchangeHDC.shipNum)
            {
                ships[i - 1].transform.localPosition = new Vector3(-9, 0, -0.5f);
            }
            else if (i == ExchangeHDC.shipNum)
            {
                ships[i - 1].transform.localPosition = new Vector3(0, 0, -0.5f);
            }
        }
        // Palette buttons are spaced 0.76 apart from x = -3.05, so button 2 sits at -1.53.
        for (int i = 0; i <= buttonColor.Length - 1; i++)
        {
            buttonColor[i].transform.localPosition = new Vector3(-3.05f + i * 0.76f, 0.56f, 0);
            buttonColor[i].GetComponent<tk2dUIItem>().OnDownUIItem += onColor;
        }

        currentShipNum = ExchangeHDC.shipNum;
        // The right arrow is hidden on the last ship and the left arrow on the first, which keeps
        // the arrow handlers' ships indices in range.
        if (currentShipNum == ships.Length)
        {
            buttonR.SetActive(false);
        }
        else
        {
            buttonR.SetActive(true);
        }
        if (currentShipNum == 1)
        {
            buttonL.SetActive(false);
        }
        else
        {
            buttonL.SetActive(true);
        }

        // Writing these keys on every entry keeps the first ship and the first map unlocked.
        PlayerPrefs.SetInt("hdc_ship1", 1);
        PlayerPrefs.SetInt("hdc_map1", 1);

        for (int i = 1; i <= ships.Length; i++)
        {
            // A lock icon is shown wherever the hdc_shipN key is missing or 0.
            if (PlayerPrefs.GetInt("hdc_ship" + i, 0) == 0)
            {
                ships[i - 1].transform.Find("ship" + i + "/lock").gameObject.SetActive(true);
            }
            else
            {
                ships[i - 1].transform.Find("ship" + i + "/lock").gameObject.SetActive(false);
            }
        }

        for (int i = 1; i <= ships.Length; i++)
        {
            // Map lock icons follow the hdc_mapN keys the same way, for N from 1 to ships.Length.
            if (PlayerPrefs.GetInt("hdc_map" + i, 0) == 0)
            {
                panelSelectMap.transform.Find("map" + i + "/lock").gameObject.SetActive(true);
            }
            else
            {
                panelSelectMap.transform.Find("map" + i + "/lock").gameObject.SetActive(false);
            }
        }
        ADControl.getInstance().IsCanShowRest = true;
    }

    private void onShip(tk2dUIItem ship)
    {

        HDC.AudioManagerScript.getInstance().playButton();
        // The character at index 4 of the clicked object's name is read as the ship number, so
        // only one-digit numbers fit.
        int shipN = int.Parse(ship.gameObject.name.Substring(4, 1));
        if (PlayerPrefs.GetInt("hdc_ship" + shipN, 0) == 0)
        {
            // Killing running tweens first lets repeated taps restart the shake from zero
            // rotation.
            ship.transform.Find("ship" + shipN + "/lock").DOKill();
            ship.transform.Find("ship" + shipN + "/lock").localEulerAngles = new Vector3(0, 0, 0);
            // Locked ship: the lock turns 0 to 10 to 0 degrees, then 0 to -10 to 0, each leg 0.05
            // seconds, and is finally reset to 0.
            ship.transform.Find("ship" + shipN + "/lock").DOLocalRotate(new Vector3(0, 0, 10), 0.05f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate ()
            {
                ship.transform.Find("ship" + shipN + "/lock").DOLocalRotate(new Vector3(0, 0, -10), 0.05f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate ()
                {
                    ship.transform.Find("ship" + shipN + "/lock").localEulerAngles = new Vector3(0, 0, 0);
                });
            });
        }
        else
        {

            // Input stays locked until the arrow slide finishes; its callback then enters state 1
            // and switches painting on.
            LockScreen.getInstance().lockAll();
            currentShip = ship.gameObject;
            // The paintable child is looked up by currentShipNum, not by the number parsed from
            // the clicked name.
            currentRealShip = currentShip.transform.Find("ship" + currentShipNum).gameObject;
            buttonR.GetComponent<BoxCollider>().enabled = false;
            buttonL.GetComponent<BoxCollider>().enabled = false;
            // Both arrows slide 2 units outward, and onButtonLeft slides them back by the same
            // amount.
            buttonR.transform.DOLocalMoveX(2, 0.4f).SetRelative();
            buttonL.transform.DOLocalMoveX(-2, 0.4f).SetRelative().OnComplete(delegate ()
            {
                state = 1;
                LockScreen.getInstance().unlockAll();
                currentRealShip.GetComponent<Painter>().setPaint(true);
            });
            down.transform.DOLocalMoveY(downY, 0.4f).SetEase(Ease.OutSine);
            currentShip.GetComponent<BoxCollider>().enabled = false;
            // The scroll panel and the ship scale are multiplied by UIadaptation's y factor, so
            // the layout follows the screen size.
            panelScroll.transform.DOLocalMoveY(-1.54f * UIadaptation.getXY().y, 0.4f);
            currentShip.transform.DOScale(new Vector3(1.4f * UIadaptation.getXY().y, 1.4f * UIadaptation.getXY().y, 1), 0.4f);
        }
    }

    private void onColor(tk2dUIItem item)
    {
        HDC.AudioManagerScript.getInstance().playSelectColor();
        Color color = item.GetComponent<tk2dSprite>().color;
        // The pen colour is set on every land1 to land6 ship that has a Painter, not only the
        // selected one.
        for (int i = 1; i <= 6; i++)
        {
            Transform ship = content.transform.Find("land" + i + "/ship" + i);
            if (ship != null)
            {
                Painter paint = ship.GetComponent<Painter>();
                if (paint != null)
                {
                    paint.setPenColor(color);
                }
            }
        }
        // The highlight marker is reparented onto the tapped swatch and centred on it.
        buttonColorCurrent.transform.parent = item.transform;
        buttonColorCurrent.transform.localPosition = Vector3.zero;
    }

    private void onButtonR()
    {
        HDC.AudioManagerScript.getInstance().playButton();
        LockScreen.getInstance().lockAll();
        buttonR.GetComponent<tk2dButton>().enabled = false;
        buttonL.GetComponent<tk2dButton>().enabled = false;
        // The current ship leaves to x = -9 and the next one comes to 0 over 1 second, matching
        // the layout set in init.
        ships[currentShipNum - 1].transform.DOLocalMoveX(-9, 1);
        ships[(currentShipNum + 1) - 1].transform.DOLocalMoveX(0, 1).OnComplete(delegate ()
        {
            LockScreen.getInstance().unlockAll();
            buttonR.GetComponent<tk2dButton>().enabled = true;
            buttonL.GetComponent<tk2dButton>().enabled = true;
            if (currentShipNum == ships.Length)
            {
                buttonR.SetActive(false);
            }
            else
            {
                buttonR.SetActive(true);
            }
            if (currentShipNum == 1)
            {
                buttonL.SetActive(false);
            }
            else
            {
                buttonL.SetActive(true);
            }
        });
        // The increment runs right after the tweens are scheduled, so the completion callback
        // already sees the new number; going from 2 of 3 ships to 3 hides the right arrow.
        currentShipNum++;
    }

    private void onButtonL()
    {
        HDC.AudioManagerScript.getInstance().playButton();
        LockScreen.getInstance().lockAll();
        buttonR.GetComponent<tk2dButton>().enabled = false;
        buttonL.GetComponent<tk2dButton>().enabled = false;
        // Mirror of onButtonR: the current ship moves to x = 9 and the previous one comes to
        // centre before currentShipNum drops by one.
        ships[currentShipNum - 1].transform.DOLocalMoveX(9, 1);
        ships[(currentShipNum - 1) - 1].transform.DOLocalMoveX(0, 1).OnComplete(delegate ()
        {
            LockScreen.getInstance().unlockAll();
            buttonR.GetComponent<tk2dButton>().enabled = true;
            buttonL.GetComponent<tk2dButton>().enabled = true;
            if (currentShipNum == ships.Length)
            {
                buttonR.SetActive(false);
            }
            else
            {
                buttonR.SetActive(true);
            }
            if (currentShipNum == 1)
            {
                buttonL.SetActive(false);
            }
            else
            {
                buttonL.SetActive(true);
            }
        });
        currentShipNum--;
    }

    private void onButtonRight()
    {
        HDC.AudioManagerScript.getInstance().playButton();
        // Switches to map selection, with the current ship still enlarged from onShip.
        state = 2;
        selectMapBg.SetActive(true);
        // The backdrop starts fully transparent and fades to alpha 178/255 over 0.8 seconds.
        selectMapBg.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
        selectMapBg.GetComponent<tk2dSprite>().DOFade(178f / 255f, 0.8f);
        panelSelectMap.transform.DOLocalMoveX(0, 0.8f).SetEase(Ease.OutBack).OnComplete(delegate ()
        {

        });
        down.transform.DOLocalMoveY(-6, 0.4f).SetEase(Ease.OutSine);
        // Unlike onShip, the scroll panel returns using getOnly() as its scale factor.
        panelScroll.transform.DOLocalMoveY(-2 * UIadaptation.getOnly(), 0.4f);
        currentShip.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

    }
    private void onButtonLeft()
    {
        HDC.AudioManagerScript.getInstance().playButton();
        LockScreen.getInstance().lockAll();
        // Reverses onShip: the arrows slide back in, and only after that slide do their colliders,
        // the ship collider and state 0 return.
        buttonR.transform.DOLocalMoveX(-2, 0.4f).SetRelative();
        buttonL.transform.DOLocalMoveX(2, 0.4f).SetRelative().OnComplete(delegate ()
        {
            state = 0;
            LockScreen.getInstance().unlockAll();
            buttonR.GetComponent<BoxCollider>().enabled = true;
            buttonL.GetComponent<BoxCollider>().enabled = true;
            currentShip.GetComponent<BoxCollider>().enabled = true;
        });
        // Painting is switched off at once, while the bar and scale tweens are still running.
        currentRealShip.GetComponent<Painter>().setPaint(false);
        down.transform.DOLocalMoveY(-6, 0.4f).SetEase(Ease.OutSine);
        panelScroll.transform.DOLocalMoveY(-2 * UIadaptation.getOnly(), 0.4f);
        currentShip.transform.DOScale(new Vector3(1f, 1f, 1), 0.4f);

    }

    private void onButtonHome()
    {
        HDC.AudioManagerScript.getInstance().playButton();

        // Leaving for hdc_home is the only action taken, whatever the current state.
        Application.LoadLevel("hdc_home");
    }

    private void onButtonMapDown(tk2dUIItem button)
    {
        // The character at index 3 of the map button's name gives the map number.
        int mapNum = int.Parse(button.gameObject.name.Substring(3, 1));
        if (PlayerPrefs.GetInt("hdc_map" + mapNum, 0) == 0)
        {

        }
        else
        {
            // Only unlocked maps get the selection marker, which is moved onto the pressed button.
            selected.transform.parent = button.transform;
            selected.transform.localPosition = Vector3.zero;
            selected.SetActive(true);
        }
    }



    private void onButtonMap(tk2dUIItem button)
    {
        int mapNum = int.Parse(button.gameObject.name.Substring(3, 1));
        HDC.AudioManagerScript.getInstance().playButton();
        if (PlayerPrefs.GetInt("hdc_map" + mapNum, 0) == 0)
        {

            // Locked map: the lock icon gets the same two-way shake as a locked ship.
            panelSelectMap.transform.Find("map" + mapNum + "/lock").DOKill();
            panelSelectMap.transform.Find("map" + mapNum + "/lock").localEulerAngles = new Vector3(0, 0, 0);
            panelSelectMap.transform.Find("map" + mapNum + "/lock").DOLocalRotate(new Vector3(0, 0, 10), 0.05f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate ()
            {
                panelSelectMap.transform.Find("map" + mapNum + "/lock").DOLocalRotate(new Vector3(0, 0, -10), 0.05f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate ()
                {
                    panelSelectMap.transform.Find("map" + mapNum + "/lock").localEulerAngles = new Vector3(0, 0, 0);
                });
            });
        }
        else
        {
            // Rest-time ads stay off from here on; the tween callback sets the same flag again.
            ADControl.getInstance().IsCanShowRest = false;
            HDC.AudioManagerScript.getInstance().playBee();
            ExchangeHDC.mapNum = mapNum;

            panelSelectMap.transform.DOLocalMoveX(-11, 0.8f).SetEase(Ease.InBack).OnComplete(delegate ()
            {

            });
            selectMapBg.GetComponent<tk2dSprite>().DOFade(0, 1);
            // After 0.3 seconds the ship sails 10 units right over 3 seconds, and only then is it
            // handed on to the play scene.
            currentShip.transform.DOLocalMoveX(10, 3).SetRelative().SetDelay(0.3f).OnComplete(delegate ()
            {

                // Detached from its parent and kept through scene loads, the painted ship stays
                // alive in ExchangeHDC.ship; its tweens are killed and its rotation cleared so it
                // arrives level.
                currentRealShip.transform.parent = null;
                GameObject.DontDestroyOnLoad(currentRealShip);
                ExchangeHDC.ship = currentRealShip;
                currentRealShip.transform.DOKill();
                currentRealShip.transform.localEulerAngles = Vector3.zero;
                ADControl.getInstance().IsCanShowRest = false;
                GameObject panelLoading = GameObject.Instantiate(panelLoadingInstantiate) as GameObject;
                panelLoading.GetComponent<PanelLoading>().initDelegate(delegate (string paras)
                {
                    // The play scene for the chosen map loads only when the loading panel reports
                    // "close".
                    if (paras.Equals("close"))
                        Application.LoadLevel("hdc_play" + mapNum);
                });
            });
            // These lines run at once, before the 3-second sail ends: the ship number is saved,
            // the optional lxj animation starts, and painting and the lock child are removed.
            ExchangeHDC.shipNum = int.Parse(currentShip.gameObject.name.Substring(4, 1));
            Transform lxj = currentShip.transform.Find("ship" + ExchangeHDC.shipNum + "/body/lxj");
            if (lxj != null)
            {
                lxj.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(1);
            }
            currentRealShip.GetComponent<Painter>().setPaint(false);
            currentRealShip.GetComponent<Painter>().destroy();
            Destroy(currentRealShip.transform.Find("lock").gameObject);
        }
    }
}
