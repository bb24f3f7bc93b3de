/*
 * Runs the race timer and the finish screen. Once flagStart is set, Update adds up elapsed time
 * and shows it. Finish freezes the clock and starts ANIMFINISH, which turns the time into a money
 * reward, saves it through UpdateMoney and slides the result panel in. Start reads the chosen car
 * and the money from PlayerPrefs, and Msg types out messages with key sounds from KSnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class gRace : MonoBehaviour
{
    public Text ui_boxes;
    public Text ui_boxesShadow;
    public Text ui_money;
    public Text ui_moneyShadow;
    public GameObject[] cars;
    public int currentCar;
    public int money;
    
    public Text msgText;
    public AudioSource[] snds;
    /// <summary>
    /// flagStart gates both timing and finishing, and isFinish makes Finish start the coroutine
    /// only once and stops the clock in Update.
    /// </summary>
    public bool isFinish;
    public bool flagStart;

    public GameObject fObj;
    public Image fPanel;
    public Text fTxt1;
    public Text fTxt2;
    public Text fTxt3;
    public Image fBtn1;
    public Image fBtn2;
    public Image fBtn3;

    void FinStart() {
        flagStart = true;
    }

    void Finish() {

        if (flagStart && !isFinish) {
            isFinish = true;
            StartCoroutine("ANIMFINISH");

        }
    }

    IEnumerator ANIMFINISH() {

        fObj.SetActive(true);
        GameObject.Find("RCCCanvas").GetComponent<Canvas>().enabled = false;
        ui_boxes.enabled = false;
        ui_boxesShadow.enabled = false;
        ui_money.enabled = false;
        ui_moneyShadow.enabled = false;
        fPanel.enabled = true;

        // The final time text is copied to fTxt2 and to its first child, which acts as its shadow
        // label.
        fTxt2.text = ui_boxes.text;
        fTxt2.transform.GetChild(0).GetComponent<Text>().text = ui_boxes.text;

        // Example: cTime 40 gives 20*150 = 3000, then 3000/100*3 = 90, then 90*(90/2) = 90*45 =
        // 4050. A time of 60 seconds or more clamps to 0.
        int mon = (int)((60 - cTime) * 150);

        if (mon < 0) {
            mon = 0;
        }
        Debug.Log(mon);
        mon = (mon / 100) * 3;
        mon *= (mon / 2);
        Debug.Log(mon);
        money += mon;
        UpdateMoney();
        fTxt3.text = "MONEY: +"+mon+"$";
        fTxt3.transform.GetChild(0).GetComponent<Text>().text = "MONEY: +" + mon + "$";

        // Each loop lasts about one second, because i grows by the frame time. The panel fades to
        // 0.65 alpha while the texts slide in from staggered left offsets to x = 0.
        for (float i=0;i<=1;i+= Time.deltaTime) {
            fPanel.color = new Color(0, 0, 0, i * 0.65f);
            fTxt1.rectTransform.localPosition = new Vector3((-500) * (1f - i), fTxt1.rectTransform.localPosition.y, 0);
            fTxt2.rectTransform.localPosition = new Vector3((-700) * (1f - i), fTxt2.rectTransform.localPosition.y, 0);
            fTxt3.rectTransform.localPosition = new Vector3((-900) * (1f - i), fTxt3.rectTransform.localPosition.y, 0);
            yield return null;
        }
        // The buttons rise from staggered offsets below to y = -100.
        for (float i = 0; i <= 1; i += Time.deltaTime) {
            fBtn3.rectTransform.localPosition = new Vector3(fBtn3.rectTransform.localPosition.x, (-500) * (1f - i)-100, 0);
            fBtn1.rectTransform.localPosition = new Vector3(fBtn1.rectTransform.localPosition.x, (-700) * (1f - i) - 100, 0);
            fBtn2.rectTransform.localPosition = new Vector3(fBtn2.rectTransform.localPosition.x, (-900) * (1f - i) - 100, 0);
            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// Updates both money labels and saves the value under "money" right away.
    /// </summary>
    void UpdateMoney() {
        ui_money.text = money.ToString() + "$";
        ui_moneyShadow.text = money.ToString() + "$";
        PlayerPrefs.SetInt("money", money);
        PlayerPrefs.Save();
    }

    float cTime;
   
    void Update() {
        if (flagStart && !isFinish) {
            cTime += Time.deltaTime;
            // The label is refreshed only every fifth frame, but cTime still grows every frame.
            if (Time.frameCount % 5 == 0) {
                // Example: cTime 75.25 shows 01:15:250.
                string min = Mathf.Floor(cTime / 60).ToString("00");
                string sec = Mathf.Floor(cTime % 60).ToString("00");
                string fraction = Mathf.Floor((cTime * 1000) % 1000).ToString("000");
                string txt = "TIME: " + min + ":" + sec + ":" + fraction;
                ui_boxes.text = txt;
                ui_boxesShadow.text = txt;
            }
        }
        
    }

    /// <summary>
    /// Types txt one character per 0.1 s with a sound, blinks the cursor for 4 s (8 steps of 0.5
    /// s), then erases one character per 0.02 s.
    /// </summary>
    IEnumerator Msg(string txt) {
        msgText.text = string.Empty;
        string tmp = string.Empty;
        yield return null;
        for (int i=0;i< txt.Length;i++) {
            tmp += txt[i];
            msgText.text = tmp + "_";
            KSnd();
            yield return new WaitForSeconds(0.1f);
        }
        for (int i = 0; i < 8; i++) {
            if (i % 2 == 0) {
                msgText.text = tmp + "_";
            }
            else { msgText.text = tmp + " "; }
            yield return new WaitForSeconds(0.5f);
        }
        KSnd();
        for (int i = txt.Length; i > 0; i--) {
            tmp = string.Empty;
            for (int j=0;j<i;j++) {
                tmp += txt[j];
            }
            msgText.text = tmp + "_";
            yield return new WaitForSeconds(0.02f);
        }
        msgText.text = string.Empty;


    }

    void KSnd() {
        snds[Random.Range(0,snds.Length)].Play();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The stored index is one-based: car i stays active when i equals currCAR - 1, and all
        // other cars are destroyed. A stored 0 destroys every car.
        currentCar = PlayerPrefs.GetInt("currCAR",0);
        for (int i = 0; i < cars.Length;i++) {
            if (currentCar - 1 == i) {
                cars[i].SetActive(true);
            } else {Destroy(cars[i]); }

        }
        money = PlayerPrefs.GetInt("money",0);
        UpdateMoney();
    }


    public void GameExit() {
        PlayerPrefs.SetInt("money", money);
        PlayerPrefs.Save();
    }
}
