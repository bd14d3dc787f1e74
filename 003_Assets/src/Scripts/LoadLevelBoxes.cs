/*
 * Fills a grid with level boxes, one page at a time, from a list of custom level names. Enabling
 * the object runs LoadAll, which gets the names from an online ES2Web file or a local ES2 file,
 * shares them with the GameManager and starts PrepareList to build the first page. Each later page
 * comes from LoadMore. Thumbnails load one box at a time into the shared screenThumb field, either
 * through RunDownload or from a local file. startPos and lastPos hold the window for the next
 * page, and Update turns the load-more button on or off by watching the last box built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using Com.LuisPedroFonseca.ProCamera2D;
using System.Linq;
using LitJson;
public class LoadLevelBoxes : MonoBehaviour {

    public List<string> levelNames = new List<string>();
    private GameObject finalBoxCheck;
    public ScrollRect levelsScrollRect;
    public GameObject loadMoreBtn;
    /// <summary>
    /// Holds the thumbnail request for the box being built. RunDownload or the local branch sets
    /// it, and the building loop reads it after waiting, so only one thumbnail load runs at a time.
    /// </summary>
    private WWW screenThumb;
    private GameObject gManager;
    private GameObject saveProgress;
    private string levelName;
    private string saveFolder;
    // loadButton bool to know which thumb btn to attach to panel
    public int startPos;
    public int lastPos;
    public int itemsToLoad;
    public List<string> customLevelNamesFirst = new List<string>();
    public List<string> customLevelNames = new List<string>();
    private int columnCount;
    public string boxName;
    /// <summary>
    /// The grid height before the latest page, used to hold the scroll view in place as pages are
    /// added.
    /// </summary>
    private float oldSize;
    private float newSize;
    private bool moreToLoad;
    public bool needImageResize;
    public bool loadingPanel;
    private string onlineShotUrl;
    private string authToken;
    private string myURL;
    private string playerID;
    void Start () {
        
    }

    void OnEnable ()
    {
        StartCoroutine(LoadAll());
    }

    void OnDisable ()
    {
        // All boxes are destroyed on disable, so the next OnEnable rebuilds the list from scratch.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }

    public IEnumerator LoadMore()
    {
        finalBoxCheck = null; // the button stays off until this page is in
        loadMoreBtn.GetComponent<Button>().interactable = false;
        // Example with itemsToLoad 6 and 14 names: this call has the window 6..12, and since 12 is
        // not past 14, more remains. The next call has 12..18, which is cut to 14 and marks the
        // list as done.
        if (lastPos > customLevelNames.Count)
        {
            lastPos = customLevelNames.Count;
            moreToLoad = false;
        }
        else
        {
            moreToLoad = true; 
        }

        for (int i = startPos; i < lastPos; i++)
        {
            GameObject levelPanel = Instantiate(Resources.Load("Prefabs/LevelMenuItems/" + boxName), transform.position, Quaternion.identity) as GameObject;
            levelPanel.transform.SetParent(transform);
            levelPanel.transform.localScale = new Vector3(1f, 1f, 1f);

            GameObject levelName = levelPanel.GetComponent<LevelBox>().levelName;
            // Underscores in stored names are shown as spaces.
            levelName.GetComponent<Text>().text = customLevelNames[i].Replace("_", " ");


            if (levelPanel.GetComponent<GameThumbnailButton>())
            {
                levelPanel.GetComponent<GameThumbnailButton>().forLoad = loadingPanel;
            }

          

            // A 0x0 texture stays on the box when RunDownload finds no screenshot.
            Texture2D temp = new Texture2D(0,0);

            if (gManager.GetComponent<GameManager>().onlineAccount == true)
            {
                // Waiting for each thumbnail before building the next box keeps screenThumb tied
                // to this box.
                yield return StartCoroutine(RunDownload(customLevelNames[i]));
            } else
            {
                // Local thumbnails are read from
                // persistentDataPath/playerID/saveFolder/levelName/thumbnail.png.
                screenThumb = new WWW("file://" + Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + customLevelNames[i] + "/thumbnail.png");
                yield return screenThumb;
            }
            if (screenThumb != null)
                temp = screenThumb.texture;

            Transform thumb = levelPanel.GetComponent<LevelBox>().thumbnail.transform;
            thumb.GetComponent<RawImage>().texture = temp;
            if (needImageResize == true)
            {
                thumb.GetComponent<RawImage>().SetNativeSize();
            }

            // The last box of the page becomes finalBoxCheck, which Update uses to decide whether
            // the load-more button can be used.
            if (i == lastPos-1)
            {
                finalBoxCheck = levelPanel;
            }
        }
        int subbed = lastPos - startPos;
        startPos = lastPos;
        lastPos = startPos + itemsToLoad;

        // subbed / columnCount is integer division, so only whole rows add height. For example, 6
        // boxes in 3 columns add 600, while 2 boxes in 3 columns add 0.
        float sizeIncrease = 300 * (subbed / columnCount);
        float newSize = oldSize + sizeIncrease;
        // Example: an oldSize of 900 and a newSize of 1500 give 0.6, so the scroll position below
        // is set to 0.4. The canvases are rebuilt first so that the scroll rect uses the new
        // content size.
        float setScrollPos = oldSize / newSize;

        Canvas.ForceUpdateCanvases();
        levelsScrollRect.verticalNormalizedPosition = 1f- setScrollPos;
        Canvas.ForceUpdateCanvases();
        oldSize = newSize;
        
    }

    public IEnumerator DownloadLevels(string loadType)
    {
        
        int uploadTry = 0;
        string schoolDB = gManager.GetComponent<GameManager>().schoolID;
        string userName = gManager.GetComponent<GameManager>().username;
        string authToken = gManager.GetComponent<GameManager>().playerAuthToken;
        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        myURL = myURL + "?webfilename=customLevelNames" + saveFolder + userName + "&webusername=" + schoolDB + "&webpassword=WEB_PASSWORD_PLACEHOLDER";
        ES2Web web = new ES2Web(myURL +
         "&tag=" + authToken);
        yield return StartCoroutine(web.Download());
        // Up to five retries follow the first download while errorCode stays "00", so at most six
        // downloads run.
        while(web.errorCode == "00" && uploadTry < 5)
        {
            Debug.LogError(web.errorCode + ":" + web.error + " Try "+uploadTry); 
            uploadTry++;
            yield return StartCoroutine(web.Download());
        }
        // On error, neither this list nor the GameManager's list is changed, and no boxes are
        // built.
        if (web.isError)
        {
            Debug.LogError(web.errorCode + ":" + web.error); 
        }
        else
        {
            print("success");
            customLevelNames.Clear();
            // The list is read with the auth token as its tag.
            customLevelNames = web.LoadList<string>(authToken);
            yield return customLevelNames;
            gManager.GetComponent<GameManager>().customLevelNames.Clear();
            // After this the GameManager and this component share one list object, so when
            // TriggerEditorMode clears the GameManager's list, this one is emptied too.
            gManager.GetComponent<GameManager>().customLevelNames = customLevelNames;
            StartCoroutine(PrepareList());

        }

        yield return null;


    }

    public IEnumerator LoadAll()
    {
        gManager = GameObject.Find("GameManager");
        levelName = gManager.GetComponent<GameManager>().levelToStart;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        myURL = gManager.GetComponent<GameManager>().schoolUrl;
        authToken = gManager.GetComponent<GameManager>().playerAuthToken;
        playerID = gManager.GetComponent<GameManager>().playerID;
        if (gManager.GetComponent<GameManager>().onlineAccount == true)
        {
            print("online load " + myURL);
            yield return StartCoroutine(DownloadLevels("customLevelNames"));
        }
        else
        {
            print("should be loading");
            // When there is no local names file, nothing is loaded and no boxes are built.
            if (ES2.Exists(playerID + saveFolder + "customLevelNames.txt?tag=customLevelNames"))
            {

                customLevelNames.Clear();
                customLevelNames = ES2.LoadList<string>(playerID + saveFolder + "customLevelNames.txt?tag=customLevelNames");
                yield return new WaitForSeconds(.25f);
                print("cust levl " + customLevelNames[0]);
                gManager.GetComponent<GameManager>().customLevelNames.Clear();
                gManager.GetComponent<GameManager>().customLevelNames = customLevelNames;
                StartCoroutine(PrepareList());

            }
        }
    }

    IEnumerator RunDownload(string thisLevel)
    {
        levelName = thisLevel;
        saveFolder = gManager.GetComponent<GameManager>().saveFolder;
        string myURL = gManager.GetComponent<GameManager>().schoolUrl;
        string authToken = gManager.GetComponent<GameManager>().playerAuthToken;
        string kind = "draft_customlevel";
        // The screenshots query asks for the draft_customlevel kind under this level name.
        WWW www = new WWW("https://school.example/api/screenshots.json?auth_token=" + authToken + "&kind=" + kind + "&level=" + levelName);
        yield return www;
        print("not yielding");
        // A request error is treated the same as an empty result.
        List<string> shotUrls = string.IsNullOrEmpty(www.error) ? JsonUtility.FromJson<parseJSON>(www.text).screenshot_url : new List<string>();
        if (shotUrls.Count == 0)
        {
            screenThumb = null; // no thumbnail stored: the box keeps a blank one
            yield break;
        }
        // Only the first screenshot URL is used as the thumbnail.
        onlineShotUrl = shotUrls[0];
        screenThumb = new WWW(onlineShotUrl);
        yield return screenThumb;

        yield return null;
    }

    IEnumerator PrepareList()
    {
        columnCount = GetComponent<GridLayoutGroup>().constraintCount;
        // The test is strict: with exactly itemsToLoad names, moreToLoad stays true, and the next
        // LoadMore builds nothing before clearing it.
        if (itemsToLoad > customLevelNames.Count)
        {
            lastPos = customLevelNames.Count;
            moreToLoad = false;
        }
        else
        {
            lastPos = itemsToLoad;
            moreToLoad = true;
        }

        for (int i = 0; i < lastPos; i++)
        {
            GameObject levelPanel = Instantiate(Resources.Load("Prefabs/LevelMenuItems/" + boxName), transform.position, Quaternion.identity) as GameObject;
            levelPanel.transform.SetParent(transform);
            levelPanel.transform.localScale = new Vector3(1f, 1f, 1f);


            GameObject levelName = levelPanel.GetComponent<LevelBox>().levelName;
            levelName.GetComponent<Text>().text = customLevelNames[i].Replace("_", " ");
            if (levelPanel.GetComponent<GameThumbnailButton>())
            {
                levelPanel.GetComponent<GameThumbnailButton>().forLoad = loadingPanel; 
            }
            Texture2D temp = new Texture2D(0, 0);
            if (gManager.GetComponent<GameManager>().onlineAccount == true)
            {
                yield return StartCoroutine(RunDownload(customLevelNames[i]));
            } else
            {
                screenThumb = new WWW("file://" + Application.persistentDataPath + "/" + playerID + "/" + saveFolder + "/" + customLevelNames[i] + "/thumbnail.png");
                yield return screenThumb;
            }
            if (screenThumb != null)
                temp = screenThumb.texture;
            
            Transform thumb = levelPanel.GetComponent<LevelBox>().thumbnail.transform;
            thumb.GetComponent<RawImage>().texture = temp;
            if (needImageResize == true)
            {
                thumb.GetComponent<RawImage>().SetNativeSize();
            }
            
            if (i == lastPos - 1)
            {
                finalBoxCheck = levelPanel;
            }

        }
        // The first page starts scrolled to the top. The window then moves on to the second page,
        // and the grid's current height becomes the base for the scroll math in LoadMore.
        levelsScrollRect.verticalNormalizedPosition = 1f;
        startPos = itemsToLoad;
        lastPos = startPos+itemsToLoad;
        RectTransform grid = GetComponent<RectTransform>();
        oldSize = grid.sizeDelta.y;

    }

    void Update ()
    {
        if (finalBoxCheck)
        {
            Color changeTextAlpha = loadMoreBtn.GetComponentInChildren<Text>().color;
            // The button can be used only when more names remain and the last built box has a
            // world y above 88. Otherwise it is disabled and its text is dimmed to 0.2 alpha.
            if (finalBoxCheck.transform.position.y > 88f && moreToLoad == true)
            {
                loadMoreBtn.GetComponent<Button>().interactable = true;
                changeTextAlpha.a = 1f;
                loadMoreBtn.GetComponentInChildren<Text>().color = changeTextAlpha;
            }
            else
            {
                if (loadMoreBtn.activeSelf)
                {
                    loadMoreBtn.GetComponent<Button>().interactable = false;
                }
                 changeTextAlpha.a = .2f;
                loadMoreBtn.GetComponentInChildren<Text>().color = changeTextAlpha;
            }
        }
    }

    public class parseJSON
    {
        public ArrayList screenshot_id;
        public List<string> screenshot_url;
        public ArrayList captionTitle;
        public ArrayList captionDesc;
    }
}
