/*
 * Drives an info dialog with rules, pay check, history and report tabs, branching on three game
 * types to pick which tab objects, button sprites and request parameters to use. Opening the
 * history tab resets paging, requests the player's history over HTTP, and hands the response to
 * LoadData. LoadData fills GameController's shared history list, works out the page count and the
 * page button states, and then rebuilds the rows through PrepareGameHistory. The page controls
 * move a shared offset by 100 per page and send the same kind of request. Result paging shares
 * that offset and page number but only waits for its reply. The pay check tab lists the current
 * seat bets from UIManager, grouped by bet length into three containers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Aptitude;
using SFSLitJson;

public class InfoPanel : MonoBehaviour
{
    public GameObject rulesTab;
    public GameObject payCheckTab;
    public GameObject historyTab;
    public GameObject reportPanel;

    public GameObject paySlipSlotPrefab;
    public GameObject gameHistoryPrefab;

    /// <summary>
    /// Slots for bets of one, two and three characters go into these three containers. The rows are
    /// placed under each container's first grandchild, which is reached by GetChild(0).GetChild(0).
    /// </summary>
    public GameObject singlePaySlipCont;
    public GameObject doublePaySlipCont;
    public GameObject triplePaySlipCont;

    /// <summary>
    /// History rows are created under this container's first grandchild, and its size is set in
    /// PopulateGameHistory.
    /// </summary>
    public GameObject gameHistoryCont;

    public Button rulesBtn;
    public Button historyBtn;
    public Button payBtn;
    public Button reportBtn;

    public Sprite PressedSprite;
    public Sprite NormalSprite;

    /// <summary>
    /// Shown while a history request is in flight. PopulateGameHistory hides it, or the parse
    /// failure branch in LoadData does.
    /// </summary>
    public GameObject gameHistoryloadingPanel;

    /// <summary>
    /// Set by LoadData from the response's totalCount, with 100 entries to a page.
    /// </summary>
    public int totalPages = 0;
    /// <summary>
    /// Page number counted from 1. OnHistoryPressed sets it to 1, and both paging methods step it
    /// by one.
    /// </summary>
    public int currentpageNumber = 0;
    public int totalCurrentEntry = 0;

    /// <summary>
    /// Offset of the first entry sent to the server. It moves by 100 together with each page step,
    /// so on page n it holds (n − 1) × 100.
    /// </summary>
    public int currentOffset = 0;

    [Space]
    public PageControl hisPageControl;
    public PageControl resPageControl;

    public static string serverURL = "http://203.0.113.10:8029";
    /// <summary>
    /// Holds the text of the most recent history response read by LoadData.
    /// </summary>
    string data = "";

    public Text totalPlayT, totalWinT;

    /// <summary>
    /// Sums over the rows listed, built only for JJ1 in PopulateGameHistory and shown in totalPlayT
    /// and totalWinT.
    /// </summary>
    public int totalPlay = 0, totalWin = 0;

    /// <summary>
    /// Searched by sprite name in JJResultProcess. A sprite is found only when its name matches the
    /// two letters built there.
    /// </summary>
    public Sprite[] resultImages;

    // Use this for initialization
    void Start()
    {
        gameHistoryloadingPanel.gameObject.SetActive(false);
        // For TC1 the dialog opens on the rules tab at start-up. The other game types keep
        // whatever state the scene gives them.
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                OnRulesPressed();
                break;
        }

        // Each page control starts unblocked with its old listeners removed, so a second Start
        // does not stack duplicate handlers. The lambda passed with true asks for the next page
        // and the one passed with false asks for the previous page.
        hisPageControl.EnableBlocker(false);
        hisPageControl.RemoveListeners();
        hisPageControl.AddListeners(() =>
        {
            ChangeReportPage(true);
        }, true);

        hisPageControl.AddListeners(() =>
        {
            ChangeReportPage(false);
        }, false);

        resPageControl.EnableBlocker(false);
        resPageControl.RemoveListeners();
        resPageControl.AddListeners(() =>
        {
            ChangeResultPage(true);
        }, true);

        resPageControl.AddListeners(() =>
        {
            ChangeResultPage(false);
        }, false);
    }

     /// <summary>
     /// Steps the history page, rebuilds the request URL with the new offset, and starts LoadData.
     /// The blocker stays on until LoadData ends or fails. Example: on page 2 with offset 100 and
     /// totalPages 3, a forward step gives page 3 and offset 200.
     /// </summary>
     public void ChangeReportPage(bool increase)
    {
        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber++;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;
            }
        }

        // This default covers game types outside the switch below, and it carries no offset.
        string url = serverURL + "/gameserver/gameHistoryREST/index?username=" + GameController.Instance.userName + "&gameName=AB1";

        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                url = serverURL + "/gameserver/gameHistoryREST/index?username=" + GameController.Instance.userName + "&gameName=TC1" + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameS2W:
                url = serverURL + "/gameserver/gameHistoryREST/index?username=" + GameController.Instance.userName + "&gameName=STW1" + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.JJ1:
                url = serverURL + "/gameserver/gameHistoryREST/index?username=" + GameController.Instance.userName + "&gameName=JJ1" + "&offset=" + currentOffset;
                break;
        }

        Debug.Log(url);
        WWW www = new WWW(url);
        StartCoroutine(LoadData(www));
        // The blocker is switched off again inside LoadData, on both the success path and the
        // parse failure path.
        hisPageControl.EnableBlocker(true);
    }

    /// <summary>
    /// Steps the page in the same way as ChangeReportPage and uses the same currentpageNumber and
    /// currentOffset, so moving through results also moves the history offset. The request is for
    /// today's results, stamped with the current UTC time.
    /// </summary>
    public void ChangeResultPage(bool increase)
    {
        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber++;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;
            }
        }

        // Formatting with the invariant culture keeps the digits and separators the same on every
        // device locale, for example 2-digit months and a 3-digit millisecond part.
        string fromDate = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        string formattedStartDate = string.Empty;

        string url = serverURL + "/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=AB1" + "&time=" + fromDate + "&offset=" + currentOffset;

        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                url = serverURL + "/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=TC1" + "&fromDate=" + formattedStartDate + "&toDate=" + formattedStartDate + "&time=" + fromDate + "&offset=" + currentOffset;
                break;
            case UIManager.GameType.GameS2W:
                url = serverURL + "/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=STW1" + "&fromDate=" + formattedStartDate + "&toDate=" + formattedStartDate + "&time=" + fromDate + "&offset=" + currentOffset;
                break;

            case UIManager.GameType.JJ1:
                url = serverURL + "/gameserver/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=JJ1" + "&fromDate=" + formattedStartDate + "&toDate=" + formattedStartDate + "&time=" + fromDate + "&offset=" + currentOffset;
                break;
        }

        Debug.Log(url);
        // The blocker covers the result page buttons until the request has been answered.
        WWW www = new WWW(url);
        resPageControl.EnableBlocker(true);
        StartCoroutine(LoadResult(www));
    }

    /// <summary>
    /// Waits one frame at a time until the request finishes, then releases the result page buttons.
    /// The response body is not read here.
    /// </summary>
    IEnumerator LoadResult(WWW www)
    {
        while (!www.isDone)
        {
            yield return null;
        }

        resPageControl.EnableBlocker(false);
    }

    /// <summary>
    /// Hides the whole dialog. Each tab handler shows it again through gameObject.SetActive(true).
    /// </summary>
    public void Init()
    {
        this.gameObject.SetActive(false);
    }

    #region  Rules
    /// <summary>
    /// Marks the rules button as pressed and shows only the rules tab. For GameS2W and JJ1 it also
    /// plays the CHIPS music and leaves the pay button and the pay check tab untouched. For any
    /// other game type only reportBtn is changed.
    /// </summary>
    public void OnRulesPressed()
    {
        reportBtn.interactable = true;

        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                rulesBtn.transform.GetComponent<Image>().sprite = PressedSprite;
                payBtn.transform.GetComponent<Image>().sprite = NormalSprite;

                historyBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                gameObject.SetActive(true);
                rulesTab.SetActive(true);
                historyTab.SetActive(false);
                payCheckTab.SetActive(false);
                reportPanel.SetActive(false);

                break;
            case UIManager.GameType.GameS2W:
                rulesBtn.transform.GetComponent<Image>().sprite = PressedSprite;


                historyBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                AudioManager.Instance.PlayMusic(Music.CHIPS);
                gameObject.SetActive(true);
                rulesTab.SetActive(true);
                historyTab.SetActive(false);
                reportPanel.SetActive(false);

                break;

            case UIManager.GameType.JJ1:
                rulesBtn.transform.GetComponent<Image>().sprite = PressedSprite;


                historyBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                AudioManager.Instance.PlayMusic(Music.CHIPS);
                gameObject.SetActive(true);
                rulesTab.SetActive(true);
                historyTab.SetActive(false);

                reportPanel.SetActive(false);

                break;
        }
    }
    #endregion
     
    #region  PayCheck
    /// <summary>
    /// Shows the pay check tab without checking the game type or rebuilding the slips.
    /// OnInfoPressed is the method that fills them for TC1.
    /// </summary>
    public void OnPayCheckPressed()
    {
        payBtn.transform.GetComponent<Image>().sprite = PressedSprite;
        rulesBtn.transform.GetComponent<Image>().sprite = NormalSprite;

        historyBtn.transform.GetComponent<Image>().sprite = NormalSprite;
        reportBtn.transform.GetComponent<Image>().sprite = NormalSprite;
        gameObject.SetActive(true);
        rulesTab.SetActive(false);
        historyTab.SetActive(false);
        reportPanel.SetActive(false);
        payCheckTab.SetActive(true);
    }

    /// <summary>
    /// Passes the request on to the Report component on reportPanel first, then shows only the
    /// report panel through TabsActivate. The pay button's sprite is left as it was.
    /// </summary>
    public void OnReportPressed()
    {
        reportPanel.GetComponent<Report>().OnReportPressed();
        rulesBtn.transform.GetComponent<Image>().sprite = NormalSprite;

        historyBtn.transform.GetComponent<Image>().sprite = NormalSprite;
        reportBtn.transform.GetComponent<Image>().sprite = PressedSprite;
        TabsActivate(false, false, false, false, true);
    }
    #endregion

    #region Game History
    /// <summary>
    /// LoadData calls this only after isDone is true, so there it always returns the response text.
    /// The "not loaded" text would fail the JSON parse.
    /// </summary>
    string jsonData(WWW www)
    {
        if (www.isDone)
        {
            return www.text;
        }
        else
        {
            return "not loaded";
        }
    }

    /// <summary>
    /// Waits for the history request, parses it, and then fills
    /// GameController.Instance.gameHistoryList, the page count, the button states and the page
    /// label before it rebuilds the rows.
    /// </summary>
    IEnumerator LoadData(WWW www)
    {
        while (!www.isDone)
        {
            yield return null;
        }

        data = jsonData(www);

        JsonData entrys;
        JsonData jsonEntrys;
        int totalEntrys;

        // The (int) cast requires "totalCount" to be present and to be a JSON integer. Any other
        // response, including an empty text from a failed request or an error page, makes the
        // parse or the cast throw: the blocker and the loading panel go off and the page shown
        // stays.
        try
        {
            entrys = JsonMapper.ToObject(data);

            // The list is cleared before "data" and "totalCount" are read. A response that fails
            // at either field therefore leaves the shared list empty while the rows already on
            // screen remain.
            GameController.Instance.gameHistoryList.Clear();

            totalCurrentEntry = 0;

            jsonEntrys = entrys["data"];

            totalEntrys = (int)entrys["totalCount"];
        }
        catch (Exception)
        {
            hisPageControl.EnableBlocker(false);
            gameHistoryloadingPanel.SetActive(false);
            yield break;
        }
        totalPages = 0;

        Debug.Log(totalEntrys + " total entrys");

        // A page holds 100 entries, as the offset moves by 100 per page step. Example: totalCount
        // 250 gives two full pages of 100, leaves 50, and the final check adds a third, so
        // totalPages is 3. A totalCount of exactly 100 gives 1 page, because the loop only runs
        // while more than 100 remain.
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys = totalEntrys - 100;
        }

        if (totalEntrys > 0)
        {
            totalPages++;
        }

        // Each entry must hold integer playedChips, winChips, gameId and bonusSpinVal and a string
        // luckyNo, because the casts take them in that form.
        for (int i = 0; i < jsonEntrys.Count; i++)
        {
            int playedChips = (int)jsonEntrys[i]["playedChips"];
            int winChips = (int)jsonEntrys[i]["winChips"];
            int gameId = (int)jsonEntrys[i]["gameId"];

            int bonusSpinVal = (int)jsonEntrys[i]["bonusSpinVal"];
            string luckyNo = (string)jsonEntrys[i]["luckyNo"];

            string gameIdText = gameId.ToString();

            // The game ID's digits are split in half, with the extra digit going to the second
            // half, and a two-letter tag is put between the halves. Example: gameId 12345 gives
            // partition 2, seg1 "12" and seg2 "345", so for TC1 the text becomes "12TC345". For
            // game types outside the switch the plain number is kept.
            int partition = gameIdText.Length / 2;


            string seg1 = gameIdText.Substring(0, partition);
            string seg2 = gameIdText.Substring(partition, gameIdText.Length - partition);

            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    gameIdText = seg1 + "TC" + seg2;
                    break;

                case UIManager.GameType.GameS2W:
                    gameIdText = seg1 + "SW" + seg2;
                    break;
                case UIManager.GameType.JJ1:
                    gameIdText = seg1 + "JJ" + seg2;
                    break;
            }

            History gameHistoryStruct = new History(gameIdText, winChips, playedChips, bonusSpinVal,luckyNo);

            GameController.Instance.gameHistoryList.Add(gameHistoryStruct);
        }

        // Button states follow the page position: the first of several pages allows only forward,
        // a single page allows neither, the last page allows only back, and middle pages allow
        // both. An empty list disables both buttons.
        if (GameController.Instance.gameHistoryList.Count > 0)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                hisPageControl.decreaseBtn.interactable = false;
                hisPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                hisPageControl.decreaseBtn.interactable = false;
                hisPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                hisPageControl.decreaseBtn.interactable = true;
                hisPageControl.increaseBtn.interactable = false;
            }
            else
            {
                hisPageControl.decreaseBtn.interactable = true;
                hisPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            hisPageControl.decreaseBtn.interactable = false;
            hisPageControl.increaseBtn.interactable = false;

            hisPageControl.pageNumberTxt.text = "0";
        }

        // This runs in every case, so the "0" set just above for an empty list is always replaced by
        // the current page number.
        hisPageControl.pageNumberTxt.text = currentpageNumber.ToString();

        hisPageControl.EnableBlocker(false);

        // The rows are rebuilt from the shared list only after the page state has been updated.
        PrepareGameHistory();
    }

    /// <summary>
    /// Opens the history tab on page 1 with offset 0, shows the loading panel, and starts LoadData
    /// for the current game type. The tab and sprite changes happen straight away, while the rows
    /// arrive when the request completes.
    /// </summary>
    public void OnHistoryPressed()
    {
        currentOffset = 0;
        currentpageNumber = 1;

        reportBtn.interactable = true;

        gameHistoryloadingPanel.SetActive(true);

        // Both strings count the milliseconds from 1970-01-01 to midnight today on the local
        // clock, and "####" drops the fraction. They are only written to the log.
        DateTime origin = new DateTime(1970, 1, 1);
        DateTime today = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        TimeSpan diff = today - origin;
        string now = diff.TotalMilliseconds.ToString("####");

        DateTime now2 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan since = now2 - origin;
        string fromTime = since.TotalMilliseconds.ToString("####");
        Debug.Log(now + " " + fromTime);
        string url = "";
        // These repeat the reset from the top of the method, so paging starts at page 1 before any
        // URL is built.
        currentOffset = 0;
        currentpageNumber = 1;
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:

                url = serverURL + "/gameserver/gameHistoryREST/index?username=" + GameController.Instance.userName + "&gameName=TC1" + "&offset=" + currentOffset;
                Debug.Log(url);
                WWW www3 = new WWW(url);
                StartCoroutine(LoadData(www3));

                historyBtn.transform.GetComponent<Image>().sprite = PressedSprite;
                payBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                rulesBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                gameObject.SetActive(true);
                rulesTab.SetActive(false);
                historyTab.SetActive(true);
                payCheckTab.SetActive(false);

                reportPanel.SetActive(false);
                break;

            case UIManager.GameType.GameS2W:

                url = serverURL + "/gameserver/gameHistoryREST/index?username=" + GameController.Instance.userName + "&gameName=STW1" + "&offset=" + currentOffset;
                Debug.Log(url);
                WWW www2 = new WWW(url);
                StartCoroutine(LoadData(www2));


                historyBtn.transform.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                gameObject.SetActive(true);
                rulesTab.SetActive(false);
                historyTab.SetActive(true);

                reportPanel.SetActive(false);

                break;
            case UIManager.GameType.JJ1:
                url = serverURL + "/gameserver/gameHistoryREST/index?username=" + GameController.Instance.userName + "&gameName=JJ1" + "&offset=" + currentOffset;

                WWW www1 = new WWW(url);
                StartCoroutine(LoadData(www1));


                historyBtn.transform.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                gameObject.SetActive(true);
                rulesTab.SetActive(false);
                historyTab.SetActive(true);
                reportPanel.SetActive(false);
                break;
        }
    }
    #endregion
   
    /// <summary>
    /// For TC1 this opens the pay check tab and rebuilds the slips from the current bets. For
    /// GameS2W and JJ1 it shows the rules tab and then calls OnRulesPressed, which sets the same
    /// objects again and plays the CHIPS music.
    /// </summary>
    public void OnInfoPressed()
    {
        reportBtn.interactable = true;

        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                payBtn.transform.GetComponent<Image>().sprite = PressedSprite;
                rulesBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                historyBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                gameObject.SetActive(true);
                rulesTab.SetActive(false);
                historyTab.SetActive(false);
                payCheckTab.SetActive(true);
                reportPanel.SetActive(false);

                PreparePayslip();
                break;
            case UIManager.GameType.GameS2W:
                rulesBtn.transform.GetComponent<Image>().sprite = PressedSprite;


                historyBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                gameObject.SetActive(true);
                rulesTab.SetActive(true);
                historyTab.SetActive(false);

                reportPanel.SetActive(false);

                OnRulesPressed();

                break;

            case UIManager.GameType.JJ1:
                rulesBtn.transform.GetComponent<Image>().sprite = PressedSprite;


                historyBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                reportBtn.transform.GetComponent<Image>().sprite = NormalSprite;
                gameObject.SetActive(true);
                rulesTab.SetActive(true);
                historyTab.SetActive(false);

                reportPanel.SetActive(false);

                OnRulesPressed();

                break;
        }
    }

    public void OnCloseInfoDialog()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the three slip containers and builds one slot per entry in seatBetDict. Each slot
    /// holds the bet key, its count and the count times betPriceMap[key length]. Example: key "07"
    /// with count 3 and betPriceMap[2] equal to 10 gives a slot showing 3 and 30. Keys of any
    /// length other than 1, 2 or 3 get no slot.
    /// </summary>
    void PreparePayslip()
    {
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);

        LinkedList<PayslipSlot> singleLinkedLst = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> doubleLinkedLst = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> tripleLinkedLst = new LinkedList<PayslipSlot>();

        GameController gCInstance = GameController.Instance;
        Dictionary<string, int> seatBetMap = UIManager.Instance.seatBetDict;

        foreach (string betNum in seatBetMap.Keys)
        {
            int delta = seatBetMap[betNum];

            int cost = gCInstance.betPriceMap[betNum.Length];
            PayslipSlot payslipSlot = new PayslipSlot (betNum, delta, delta * cost);
            switch (betNum.Length)
            {
                case 1:
                    singleLinkedLst.AddLast(payslipSlot);
                    break;
                case 2:
                    doubleLinkedLst.AddLast(payslipSlot);
                    break;
                case 3:
                    tripleLinkedLst.AddLast(payslipSlot);
                    break;
            }
        }

        // Slots are sorted by the key's numeric value, so "10" comes after "9". Convert.ToInt32
        // throws on a key that is not a number.
        List<PayslipSlot> singleLst = singleLinkedLst.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> doubleLst = doubleLinkedLst.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> tripleLst = tripleLinkedLst.OrderBy(t => Convert.ToInt32(t.seat)).ToList();

        PopulatePaySlip(singleLst, 1);
        PopulatePaySlip(doubleLst, 2);
        PopulatePaySlip(tripleLst, 3);
    }

    /// <summary>
    /// The payCheckTab and reportPanel checks use Unity's object truth test, which is false for a
    /// missing or destroyed object. The rules and history tabs have no such check.
    /// </summary>
    void TabsActivate(bool rules, bool payCheck, bool history, bool result, bool report)
    {
        rulesTab.SetActive(rules);

        if (payCheckTab)
        {
            payCheckTab.SetActive(payCheck);
        }

        historyTab.SetActive(history);

        if (reportPanel)
        {
            reportPanel.SetActive(report);
        }
    }

    /// <summary>
    /// Only TC1 clears anything, by destroying every slot under the container's grandchild. Destroy
    /// takes effect at the end of the frame, so the old children still exist while new ones are
    /// added in the same frame.
    /// </summary>
    void ClearPayslip(GameObject payslipContainer)
    {
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                if (payslipContainer)
                {
                    foreach (Transform child in payslipContainer.transform.GetChild(0).GetChild(0))
                    {
                        Destroy(child.gameObject);
                    }
                }
                break;
        }
    }

    void PrepareGameHistory()
    {
        ClearGameHistory(gameHistoryCont);

        GameController gCInstance = GameController.Instance;
        PopulateGameHistory(gCInstance.gameHistoryList.ToList<History>());
    }

    /// <summary>
    /// Destroys every row under the container's first grandchild. Unlike ClearPayslip, it runs for
    /// every game type and does not check the container.
    /// </summary>
    void ClearGameHistory(GameObject gameHistoryContainer)
    {
        foreach (Transform child in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Widens the section's content to 89 for each slot, then places the slots left to right. Each
    /// slot is set at x = 20 + i × (prefab width + 10). Example: with a prefab width of 80, the
    /// third slot (i = 2) lands at 20 + 160 + 20 = 200, at y −50.
    /// </summary>
    public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section)
    {
        int i = 0;
        Vector2 payslipBox = new Vector2(89, 69);

        switch (section)
        {
            case 1:
                singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(payslipBox.x * payslipSlots.Count, payslipBox.y);
                break;

            case 2:
                doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(payslipBox.x * payslipSlots.Count, payslipBox.y);
                break;

            case 3:
                triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(payslipBox.x * payslipSlots.Count, payslipBox.y);
                break;
        }

        foreach (PayslipSlot slot in payslipSlots)
        {
            GameObject go = null;
            switch (section)
            {
                case 1:
                    go = Instantiate(paySlipSlotPrefab);
                    go.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;

                case 2:
                    go = Instantiate(paySlipSlotPrefab);
                    go.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;

                case 3:
                    go = Instantiate(paySlipSlotPrefab);
                    go.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
            }

            go.transform.Find("NumberTxt").GetComponent<Text>().text = slot.seat;
            go.transform.Find("BetTxt").GetComponent<Text>().text = slot.chip.ToString();
            go.transform.Find("PrizeTxt").GetComponent<Text>().text = slot.winPrize.ToString();

            // The scale is set to 1 before the position so that every slot uses the prefab's own
            // size for the spacing.
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3((20 + i * go.GetComponent<RectTransform>().sizeDelta.x) + (i * 10), -50, 0.0f);

            i++;
        }
    }

    /// <summary>
    /// Rebuilds the history rows for the current game type. Each row is numbered from 1 and stacked
    /// downward at a step of its own height plus 10. GameS2W and JJ1 rows are also lowered by 45
    /// and shifted right to x 550 or x 610.
    /// </summary>
    void PopulateGameHistory(List<History> gameHistoryList)
    {
        int i = 0;

        Vector2 gameHistoryBox = new Vector2(743, 50);
        // The totals are reset for every call, but only the JJ1 branch adds to them and shows
        // them.
        totalPlay = 0;
        totalWin = 0;

        Debug.Log("count: " + gameHistoryList.Count);
        // Height is (50 + 10) × count, the rows' height and spacing. Example: 10 entries give 600.
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(gameHistoryBox.x, gameHistoryBox.y * gameHistoryList.Count + (gameHistoryList.Count * 10));

        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                foreach (History hstry in gameHistoryList)
                {
                    GameObject go = Instantiate(gameHistoryPrefab);
                    go.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);

                    Debug.Log(hstry.bet.ToString());


                    go.transform.Find("SNOTxt").GetComponent<Text>().text = (i + 1).ToString();
                    go.transform.Find("GameIdTxt").GetComponent<Text>().text = (hstry.gameId + "");
                    go.transform.Find("BetTxt").GetComponent<Text>().text = hstry.bet.ToString();
                    go.transform.Find("WonTxt").GetComponent<Text>().text = hstry.win.ToString();

                    go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    // Row i sits at y = −(i × height + i × 10). Example: with rows 50 high, the
                    // third row (i = 2) goes to −120.
                    go.transform.localPosition = new Vector3(75, -((i * go.GetComponent<RectTransform>().sizeDelta.y) + (i * 10)), 0.0f);

                    i++;
                }
                break;
            case UIManager.GameType.GameS2W:
                foreach (History hstry in gameHistoryList)
                {
                    GameObject go = Instantiate(gameHistoryPrefab);
                    // With true, the row keeps its world placement while it is reparented. The
                    // scale and position set below then replace the local values that result.
                    go.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), true);
                    
                    go.transform.Find("SNOTxt").GetComponent<Text>().text = (i + 1).ToString();
                    go.transform.Find("GameID").GetComponent<Text>().text = hstry.gameId;
                    go.transform.Find("BetTxt").GetComponent<Text>().text = hstry.bet.ToString();
                    go.transform.Find("WonTxt").GetComponent<Text>().text = hstry.win.ToString();

                    go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    go.transform.localPosition = new Vector3(550, -((i * go.GetComponent<RectTransform>().sizeDelta.y) + (i * 10)) - 45, 0.0f);

                    i++;
                }
                break;
            case UIManager.GameType.JJ1:
                foreach (History hstry in gameHistoryList)
                {
                    GameObject go = Instantiate(gameHistoryPrefab);
                    go.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), true);

                    go.transform.Find("SNo").GetComponent<Text>().text = (i + 1).ToString();
                    go.transform.Find("gameID").GetComponent<Text>().text = hstry.gameId;

                    // The lucky value picks the result image. When no sprite matches, the row's
                    // image gets a null sprite.
                    go.transform.Find("result").GetComponent<Image>().sprite = JJResultProcess(hstry.lucky);
                    go.transform.Find("play").GetComponent<Text>().text = hstry.bet.ToString();
                    go.transform.Find("won").GetComponent<Text>().text = hstry.win.ToString();
                    totalWin += hstry.win;
                    totalPlay += hstry.bet;
                    go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    go.transform.localPosition = new Vector3(610, -((i * go.GetComponent<RectTransform>().sizeDelta.y) + (i * 10)) - 45, 0.0f);

                    i++;
                }
                totalPlayT.text = totalPlay.ToString();
                totalWinT.text = totalWin.ToString();
                break;
        }

        gameHistoryloadingPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns a two-character value into a sprite name: the first character chooses J, Q or K and
    /// the second chooses H, S, D or C. Example: "12" gives "QD". If the length is not 2 the result
    /// is null. A character outside the cases adds nothing to the name, so a matching sprite then
    /// becomes unlikely.
    /// </summary>
    Sprite JJResultProcess(string data)
    {
        string label = string.Empty;
        string suit = string.Empty;

        Sprite sprite = null;

        if (data.Length == 2)
        {
            switch (data.Substring(0, 1))
            {
                case "0":
                    label = "J";
                    break;
                case "1":
                    label = "Q";
                    break;
                case "2":
                    label = "K";
                    break;
            }

            switch (data.Substring(1, 1))
            {
                case "0":
                    suit = "H";
                    break;
                case "1":
                    suit = "S";
                    break;
                case "2":
                    suit = "D";
                    break;
                case "3":
                    suit = "C";
                    break;
            }

            // The loop does not stop at the first match, so if two sprites share the name the last
            // one in resultImages is returned.
            foreach (Sprite spr in resultImages)
            {
                if (spr.name == label + suit)
                {
                    sprite = spr;
                }
            }
        }

        return sprite;
    }

    /// <summary>
    /// Destroys the generated slips and history rows when the panel is destroyed. As in
    /// ClearPayslip, the slip containers are emptied only for TC1.
    /// </summary>
    void OnDestroy()
    {
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
    } 
}
