/*
 * Runs a sliding-block puzzle on a 4-column by 5-row board whose cell centres are the world points
 * x in {-3,-1,1,3} and y in {5,3,1,-1,-3}. A level is picked by name from a JSON list, and
 * changeScenes2 turns its 20-character map string into piece objects and sliced sprites. InitPoss
 * and SetPointUsePiece then rebuild the occupancy table allPoints from the piece positions. Update
 * turns a mouse press and release into a one-cell move, which CheckPosx or CheckPosy validates and
 * applies to allPoints; UpdateMap then rewrites NowMap so it tracks the board. OpenTOAI hands
 * NowMap to Huarongdao.Scan on a worker thread, Update polls the shared NowAIlist for the result,
 * and ToAILevel draws any returned 20-character board into the GridPraent images using the sliced
 * sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Threading;
using LitJson;

public class MoveController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance whose Start runs; a later copy destroys its own GameObject.
    /// </summary>
    public static MoveController instance=null;
    /// <summary>
    /// Gates all mouse handling in Update. It is cleared while a level is being built and after a
    /// win, so input cannot move pieces during a rebuild or after the goal is reached.
    /// </summary>
    bool isController = false;
    /// <summary>
    /// Raised by OpenTOAI while the worker thread runs, and lowered by Update once it has picked up
    /// a non-empty NowAIlist.
    /// </summary>
    bool IsAi = false;
    /// <summary>
    /// Shows the message of any exception thrown while ToLoadAd calls LoadRewardAd.
    /// </summary>
    public Text aaaaaa;
    public GameObject UILoading;
    /// <summary>
    /// Sprite slices per piece, keyed by the piece's map character (or by its img name in
    /// changeScenes). Each list is ordered the way that piece's cells appear in a row-major board
    /// string, and ToAILevel depends on that order.
    /// </summary>
    Dictionary<string, List<Sprite>> imgs = new Dictionary<string, List<Sprite>>();
    /// <summary>
    /// Entry point and thread for ThreadToAI, kept so Update can abort the thread once a result has
    /// arrived.
    /// </summary>
    ThreadStart childRef;
    Thread childThread;
    /// <summary>
    /// Piece footprints: one cell, two cells stacked, two cells side by side, and a 2x2 block. A
    /// piece's transform position is the centre of its footprint, so Samll sits on a cell centre,
    /// Vertical halfway between two rows, Horizontal halfway between two columns, and Big on the
    /// corner its four cells share.
    /// </summary>
    public enum ItemType
    {
        Samll,
        Vertical,
        Horizontal,
        Big
    }
    /// <summary>
    /// Transforms of every piece on the board; LoadScenes and NextCheckpoint destroy and clear them
    /// before a new level is built.
    /// </summary>
    public List<Transform> Items;
    /// <summary>
    /// Occupancy table with one entry per cell centre, true when a piece covers it. Keys are
    /// whole-number vectors, so exact dictionary lookup works as long as pieces stand only on the
    /// positions the loaders and moves produce.
    /// </summary>
    public Dictionary<Vector2, bool> allPoints = new Dictionary<Vector2, bool>();
    /// <summary>
    /// Piece hit by the last press; reset to null after every release.
    /// </summary>
    Transform NowItem;
    /// <summary>
    /// Screen position at the press, compared with the release position to get the swipe.
    /// </summary>
    Vector3 mousepos;
    public GameObject win;
    public Text guaqia;
    /// <summary>
    /// Transform of the 2x2 piece; the win test in Update reads its position.
    /// </summary>
    Transform caocao;
    public Dropdown down;
    public GameObject BeginUI;
    /// <summary>
    /// Index of the current level in data; LoadScenes and NextCheckpoint set it before
    /// changeScenes2 runs.
    /// </summary>
    int CheckpointNow;
    string CheckpointNowName;
    public Text steps;
    /// <summary>
    /// Number of successful moves since the level was built; refused swipes do not count.
    /// </summary>
    int stepNums;
    public Text WinText;
    public AudioClip pop;
    AudioSource audios;
    public AudioClip pop2;
    /// <summary>
    /// The "data" array from the content JSON. Each element has at least a "name" and a "map"
    /// string, and changeScenes also reads a "scene" array.
    /// </summary>
    JsonData data;
    /// <summary>
    /// Board as 20 characters, row-major from the top-left cell, one character per cell and a space
    /// for an empty cell. It is loaded from the level map, rebuilt by UpdateMap after every
    /// release, and read by ThreadToAI.
    /// </summary>
    string NowMap;
    /// <summary>
    /// Preview images, one per cell index of a board string; ToAILevel writes cell i into
    /// GridPraent[i].
    /// </summary>
    public Image[] GridPraent;
    /// <summary>
    /// Index into NowAIlist of the board currently drawn in the preview.
    /// </summary>
    int AInum;
    public GameObject AIbutton;
    public GameObject AIPanel;

    /// <summary>
    /// Written by the worker thread and polled by Update on the main thread. OpenTOAI replaces it
    /// with an empty list first, so an old result is not taken for a new one.
    /// </summary>
    public List<string> NowAIlist = new List<string>();
    // Start is called before the first frame update
    void Start()
    {
         // The first instance to start claims the static slot; any later copy destroys its
         // GameObject.
         if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        audios = this.GetComponent<AudioSource>();
        // loadjson must run before the saved level is applied, because it fills the dropdown
        // options that the saved index refers to.
        loadjson();
        if (PlayerPrefs.HasKey("level"))
        {
            // Restores the dropdown to the last level index written by changeScenes2, without
            // firing its change event.
            down.SetValueWithoutNotify(PlayerPrefs.GetInt("level"));
        }
        // Defers ToLoadAd by one second through Invoke, which finds the method by its name.
        Invoke("ToLoadAd", 1f);
    }
    void ToLoadAd()
    {
        // Any exception from this call, including a null result from GetComponent, is caught and
        // its message shown in aaaaaa, so Start is not stopped.
        try
        {
            this.GetComponent<Example>().LoadRewardAd();
        }
        catch(System.Exception e)
        {
            aaaaaa.text = e.Message;
        }
    }
    /// <summary>
    /// Starts the level whose name is shown on the dropdown caption. The order matters: LoadScenes
    /// creates the pieces, InitPoss clears the 20 cells, and SetPointUsePiece marks the cells those
    /// pieces cover. Input is turned back on only once the table matches the board.
    /// </summary>
    public void Begin()
    {
        isController = false;
        audios.PlayOneShot(pop2);
        BeginUI.SetActive(false);
        win.SetActive(false);
        LoadScenes(down.captionText.text);
        InitPoss();
        SetPointUsePiece();
        isController = true;
    }
    /// <summary>
    /// Fills allPoints with the 20 cell centres, all free. It walks x from -3 in steps of 2, and
    /// when x passes 3 it wraps back to -3 and moves y down by 2. Trace: t = 0..3 give (-3,5),
    /// (-1,5), (1,5), (3,5); at t = 4 x has reached 5, so it wraps to (-3,3); t = 19 ends at
    /// (3,-3).
    /// </summary>
    void InitPoss()
    {
        // Clearing first is needed because Dictionary.Add throws on a repeated key when a level is
        // rebuilt.
        allPoints.Clear();
        int t = 0;
        int start_x = -3;
        int start_y = 5;
        while (t < 20)
        {
            if (start_x > 3)
            {
                start_x = -3;
                start_y = start_y - 2;
            }
            allPoints.Add(new Vector2(start_x, start_y), false);
            t++;
            start_x = start_x + 2;
        }
    }
    /// <summary>
    /// Marks as occupied every cell each piece covers, offsetting from the piece centre by its
    /// footprint. For example, a Big piece at (0,-2) marks (1,-1), (-1,-3), (1,-3) and (-1,-1). It
    /// only ever sets true, so InitPoss must run first to clear the previous level's marks.
    /// </summary>
    void SetPointUsePiece()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            Transform item = Items[i];
            ItemType type = Items[i].GetComponent<Item>().size;
            switch (type)
            {
                case ItemType.Samll:
                    Vector2 p1 = item.position;
                    allPoints[p1] = true;
                    break;
                case ItemType.Vertical:
                    Vector2 p2 = item.position + new Vector3(0, 1, 0);
                    allPoints[p2] = true;
                    Vector2 p3 = item.position + new Vector3(0, -1, 0);
                    allPoints[p3] = true;
                    break;
                case ItemType.Horizontal:
                    Vector2 p4 = item.position + new Vector3(1, 0, 0);
                    allPoints[p4] = true;
                    Vector2 p5 = item.position + new Vector3(-1, 0, 0);
                    allPoints[p5] = true;
                    break;
                case ItemType.Big:
                    Vector2 p6 = item.position + new Vector3(1, 1, 0);
                    allPoints[p6] = true;
                    Vector2 p7 = item.position + new Vector3(-1, -1, 0);
                    allPoints[p7] = true;
                    Vector2 p8 = item.position + new Vector3(1, -1, 0);
                    allPoints[p8] = true;
                    Vector2 p9 = item.position + new Vector3(-1, 1, 0);
                    allPoints[p9] = true;
                    break;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Input is read only while isController is true; the solver polling further down runs
        // regardless.
        if (isController)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A zero-length 2D raycast at the pressed world point returns whichever piece
                // collider lies under the pointer.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider != null)
                {
                    NowItem = hit.transform;
                    mousepos = Input.mousePosition;
                }
            }
            // Release handling runs only if the press hit a piece.
            if (Input.GetMouseButtonUp(0) && NowItem != null)
            {
                // The swipe is the screen-space difference between press and release. Its longer
                // axis picks the direction and its sign picks the way, so a tie in length counts
                // as vertical and a zero component counts as negative.
                Vector3 drag = Input.mousePosition - mousepos;
                int xnumber = 0;
                int ynumber = 0;
                if (drag.x > 0)
                    xnumber = 1;
                else
                    xnumber = -1;
                if (drag.y > 0)
                    ynumber = 1;
                else
                    ynumber = -1;
                // Every move is exactly one cell, or 2 world units, however long the swipe.
                if (Mathf.Abs(drag.x) > Mathf.Abs(drag.y))
                {
                    Vector2 p1 = NowItem.position + new Vector3(2 * xnumber, 0, 0);
                    // CheckPosx updates allPoints itself when it returns true, so the transform
                    // moves only after the table already matches the new position.
                    if (CheckPosx(NowItem.GetComponent<Item>().size, NowItem.position, p1, xnumber))
                    {
                        NowItem.position = p1;
                        audios.PlayOneShot(pop);
                        stepNums++;
                        steps.text = "步数:" + stepNums;
                    }
                }
                else
                {
                    // On a refused vertical move neither the position nor the step count changes.
                    Vector2 p1 = NowItem.position + new Vector3(0, 2 * ynumber, 0);
                    if (CheckPosy(NowItem.GetComponent<Item>().size, NowItem.position, p1, ynumber))
                    {
                        NowItem.position = p1;
                        audios.PlayOneShot(pop);
                        stepNums++;
                        steps.text = "步数:" + stepNums;
                    }
                }
                // The press is used up whether or not the move was legal.
                NowItem = null;
                //判断是否通关
                if (caocao.position.x == 0f && caocao.position.y == -2f)
                {
                    WinText.text = "恭喜通关:\n<b>" + CheckpointNowName + "</b>" + "\n您的步数为:" + stepNums + "\n\n<color=red><b>曹孟德一笑而过</b></color>";
                    win.SetActive(true);
                    // Input stays off until Begin or NextCheckpoint turns it on again.
                    isController = false;
                }
                // NowMap is rebuilt after every release, moved or not, so the solver starts from
                // the board as shown.
                UpdateMap();
            }
        }
        // Polls the worker thread's result on the main thread, where Unity UI may be touched. Once
        // any result has arrived, the last board of the list is shown and the loading panel is
        // hidden. If Scan returns an empty list, this branch never runs and the loading panel
        // stays visible.
        if (IsAi && NowAIlist.Count > 0)
        {
            // Stops the worker thread now that its list has been read.
            childThread.Abort();
            AInum = NowAIlist.Count - 1;
            ToAILevel(AInum);
            UILoading.SetActive(false);
            this.GetComponent<Example>().LoadRewardAd();
            
            IsAi = false;
        }
    }
    /// <summary>
    /// Rebuilds NowMap from the pieces' current positions. For each piece it finds the top-left
    /// covered cell and converts it to index = row * 4 + column, where row = (5 - y) / 2 and column
    /// = (x + 3) / 2. Example: a Big piece at (0,-2) has its top-left cell at (-1,-1); row (5+1)/2
    /// = 3, column 1, index 13, so cells 13, 14, 17 and 18 get its character.
    /// </summary>
    void UpdateMap()
    {
        // all.Add throws on a repeated index, so two pieces claiming the same cell make this
        // method fail rather than overwrite.
        Dictionary<int, string> all = new Dictionary<int, string>();
        string s = "";
        for (int i = 0; i < Items.Count; i++)
        {
            ItemType type = Items[i].GetComponent<Item>().size;
            string str = Items[i].GetComponent<Item>().type;
            Vector2 point = Items[i].position;
            int num = 0;
            switch (type)
            {
                case ItemType.Samll:
                    // Example: a one-cell piece at (3,-3) gives row 4, column 3, index 19.
                    num = (-(((int)(point.y)-5) / 2)) * 4 + ((int)(point.x)+3)/2;
                    all.Add(num, str);
                    break;
                case ItemType.Vertical:
                    // Vertical pieces are centred between rows. Adding 1 to y gives the upper
                    // cell, and the lower cell is 4 indices later, one row down.
                    point = point + new Vector2(0, 1);
                    num = (-(((int)(point.y)-5) / 2)) * 4 + ((int)(point.x)+3) / 2;
                    all.Add(num, str);
                    all.Add(num+4, str);
                    break;
                case ItemType.Horizontal:
                    // Horizontal pieces are centred between columns. Subtracting 1 from x gives
                    // the left cell, and the right cell is the next index.
                    point = point + new Vector2(-1, 0);
                    num = (-(((int)(point.y)-5) / 2)) * 4 + ((int)(point.x)+3) / 2;
                    all.Add(num, str);
                    all.Add(num+1, str);
                    break;
                case ItemType.Big:
                    // Shifting by (-1,1) gives the block's top-left cell; its other cells are one
                    // to the right, one row down, and diagonally below-right.
                    point = point + new Vector2(-1, 1);
                    num = (-(((int)(point.y)-5) / 2)) * 4 + ((int)(point.x)+3) / 2;
                    all.Add(num, str);
                    all.Add(num + 1, str);
                    all.Add(num + 4, str);
                    all.Add(num + 5, str);
                    break;
            }
        }
        // Cells no piece claims become spaces, so NowMap has 20 characters whenever each piece's
        // type is a single character.
        for (int i = 0; i < 20; i++)
        {
            string str = "";
            if (all.TryGetValue(i, out str))
            {
                s += str;
            }
            else
            {
                s += " ";
            }
        }
        NowMap = s;
    }
    /// <summary>
    /// Tests and applies a one-column move from pos to toPos, with dir positive for right and
    /// negative for left. The bounds test on the target centre rejects any move that would push the
    /// footprint off the board; for example, a Horizontal piece at x = 2 moving right targets x =
    /// 4, which is beyond 3.1. On success it marks the newly covered cells true and the vacated
    /// cells false and returns true; on failure allPoints is left untouched.
    /// </summary>
    bool CheckPosx(ItemType type, Vector2 pos, Vector2 toPos, float dir)
    {
        // The 0.1 margin keeps the whole-number edges (x = ±3, y = 5 or -3) inside the board.
        if (toPos.x > 3.1f || toPos.x < -3.1f || toPos.y > 5.1f || toPos.y < -3.1f)
            return false;
        switch (type)
        {
            // A one-cell piece needs only its target cell free.
            case ItemType.Samll:
                if (!allPoints[toPos])
                {
                    allPoints[toPos] = true;
                    allPoints[pos] = false;
                    return true;
                }
                break;
            case ItemType.Vertical:
                // Moving sideways, both cells of the new column must be free, and both old cells
                // are released.
                if (!allPoints[toPos + new Vector2(0, 1)] && !allPoints[toPos + new Vector2(0, -1)])
                {
                    allPoints[toPos + new Vector2(0, 1)] = true;
                    allPoints[toPos + new Vector2(0, -1)] = true;
                    allPoints[pos + new Vector2(0, 1)] = false;
                    allPoints[pos + new Vector2(0, -1)] = false;
                    return true;
                }
                break;
            case ItemType.Horizontal:
                // Moving along its own length, only the cell at the leading end is new and only
                // the cell at the trailing end is vacated, while the middle cell stays covered.
                // Example: a centre moving from 0 to 2 needs (3,y) free and releases (-1,y).
                if (dir > 0)
                {
                    if (!allPoints[toPos + new Vector2(1, 0)])
                    {
                        allPoints[toPos + new Vector2(1, 0)] = true;
                        allPoints[pos + new Vector2(-1, 0)] = false;
                        return true;
                    }
                }
                else
                {
                    if (!allPoints[toPos + new Vector2(-1, 0)])
                    {
                        allPoints[toPos + new Vector2(-1, 0)] = true;
                        allPoints[pos + new Vector2(1, 0)] = false;
                        return true;
                    }
                }
                break;
            case ItemType.Big:
                // As with Horizontal, the 2x2 block checks and takes only its leading column of
                // two cells and releases its trailing column.
                if (dir > 0)
                {
                    if (!allPoints[toPos + new Vector2(1, 1)] && !allPoints[toPos + new Vector2(1, -1)])
                    {
                        allPoints[toPos + new Vector2(1, 1)] = true;
                        allPoints[toPos + new Vector2(1, -1)] = true;
                        allPoints[pos + new Vector2(-1, 1)] = false;
                        allPoints[pos + new Vector2(-1, -1)] = false;
                        return true;
                    }
                }
                else
                {
                    if (!allPoints[toPos + new Vector2(-1, 1)] && !allPoints[toPos + new Vector2(-1, -1)])
                    {
                        allPoints[toPos + new Vector2(-1, 1)] = true;
                        allPoints[toPos + new Vector2(-1, -1)] = true;
                        allPoints[pos + new Vector2(1, 1)] = false;
                        allPoints[pos + new Vector2(1, -1)] = false;
                        return true;
                    }
                }
                break;
        }
        return false;
    }
    /// <summary>
    /// Vertical counterpart of CheckPosx, with dir positive for up and negative for down. Here
    /// Vertical and Big pieces move along an axis where they overlap their old cells, so only the
    /// leading row is checked, while Horizontal pieces need both cells of the new row free.
    /// </summary>
    bool CheckPosy(ItemType type, Vector2 pos, Vector2 toPos, float dir)
    {
        if (toPos.x > 3.1f || toPos.x < -3.1f || toPos.y > 5.1f || toPos.y < -3.1f)
            return false;
        switch (type)
        {
            case ItemType.Samll:
                if (!allPoints[toPos])
                {
                    allPoints[toPos] = true;
                    allPoints[pos] = false;
                    return true;
                }
                break;
            case ItemType.Vertical:
                // Example: a Vertical piece centred at y = 2 moving up to 4 needs (x,5) free and
                // releases (x,1).
                if (dir > 0)
                {
                    if (!allPoints[toPos + new Vector2(0, 1)])
                    {
                        allPoints[toPos + new Vector2(0, 1)] = true;
                        allPoints[pos + new Vector2(0, -1)] = false;
                        return true;
                    }
                }
                else
                {
                    if (!allPoints[toPos + new Vector2(0, -1)])
                    {
                        allPoints[toPos + new Vector2(0, -1)] = true;
                        allPoints[pos + new Vector2(0, 1)] = false;
                        return true;
                    }
                }
                break;
            case ItemType.Horizontal:
                // Both cells of the new row must be free, and both old cells are released.
                if (!allPoints[toPos + new Vector2(1, 0)] && !allPoints[toPos + new Vector2(-1, 0)])
                {
                    allPoints[toPos + new Vector2(1, 0)] = true;
                    allPoints[toPos + new Vector2(-1, 0)] = true;
                    allPoints[pos + new Vector2(1, 0)] = false;
                    allPoints[pos + new Vector2(-1, 0)] = false;
                    return true;
                }
                break;
            case ItemType.Big:
                // Upward, the new top row (y + 1 of the target) must be free and the old bottom
                // row is released; downward is the mirror case.
                if (dir > 0)
                {

                    if (!allPoints[toPos + new Vector2(1, 1)] && !allPoints[toPos + new Vector2(-1, 1)])
                    {
                        allPoints[toPos + new Vector2(1, 1)] = true;
                        allPoints[toPos + new Vector2(-1, 1)] = true;
                        allPoints[pos + new Vector2(1, -1)] = false;
                        allPoints[pos + new Vector2(-1, -1)] = false;
                        return true;
                    }
                }
                else
                {

                    if (!allPoints[toPos + new Vector2(1, -1)] && !allPoints[toPos + new Vector2(-1, -1)])
                    {
                        allPoints[toPos + new Vector2(1, -1)] = true;
                        allPoints[toPos + new Vector2(-1, -1)] = true;
                        allPoints[pos + new Vector2(1, 1)] = false;
                        allPoints[pos + new Vector2(-1, 1)] = false;
                        return true;
                    }
                }
                break;
        }
        return false;
    }
    /// <summary>
    /// Destroys the current pieces and builds the level whose "name" equals levelName. It records
    /// the level's index in CheckpointNow before calling changeScenes2, which reads the map through
    /// CheckpointNow. If no name matches, no pieces are built.
    /// </summary>
    void LoadScenes(string levelName)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            Destroy(Items[i].gameObject);
        }
        // Destroy only takes effect at the end of the frame, but clearing Items right away keeps
        // the old pieces out of the occupancy table that is rebuilt next.
        Items.Clear();
        for (int i=0;i<data.Count;i++)
        {
            if (data[i]["name"].ToString()==levelName)
            {
                CheckpointNow = i;
                changeScenes2(i);
            }
        }
    }
    /// <summary>
    /// Builds a level from its explicit "scene" list instead of the map string. Each entry gives a
    /// piece type "1" to "4", an "x,y" world position used as the piece centre, and an img name
    /// used both as the imgs key and as the piece's type. NowMap is still taken from the level's
    /// map entry, so the two sources need to describe the same board for the solver and preview to
    /// agree.
    /// </summary>
    void changeScenes(int num)
    {
        imgs.Clear();
        NowMap = data[CheckpointNow]["map"].ToString();
        AIbutton.SetActive(true);
        AIPanel.SetActive(false);
        stepNums = 0;
        steps.text = "步数:" + stepNums;
        CheckpointNowName = data[num]["name"].ToString();
        guaqia.text = "关卡:" + CheckpointNowName;
        // Saves the level index so Start and BackMain can restore the dropdown.
        PlayerPrefs.SetInt("level", num);
        // Counts two-cell pieces. The n-th one, vertical or horizontal alike, takes the n-th of
        // five prefabs, so a sixth two-cell piece finds no prefab.
        int generalNum = 0;
        //根据关卡数加载信息
        for (int i = 0; i < data[num]["scene"].Count; i++)
        {
            string type = data[num]["scene"][i]["type"].ToString();
            string position = data[num]["scene"][i]["position"].ToString();
            string img = data[num]["scene"][i]["img"].ToString();
            // position must be two integers separated by a comma; int.Parse throws otherwise.
            int x = int.Parse(position.Split(',')[0]);
            int y = int.Parse(position.Split(',')[1]);
            GameObject actor = null;
            switch (type)
            {
                case "1":
                    //曹操
                    actor = Instantiate(Resources.Load("caocao")) as GameObject;
                    actor.transform.position = new Vector3(x, y, 0);
                    caocao = actor.transform;
                    //截图部分内容
                    {
                        // Cuts the sprite's texture into four quarter-size textures, ordered
                        // top-left, top-right, bottom-left, bottom-right. Texture rows start at
                        // the bottom, so y = height / 2 - 1 selects the upper half. This order
                        // matches the order in which the block's four cells appear in a row-major
                        // board string, which ToAILevel relies on. GetPixels needs the source
                        // texture to be readable.
                        List<Sprite> _list = new List<Sprite>();
                        Texture2D texture = actor.GetComponent<SpriteRenderer>().sprite.texture;
                        int width = texture.width;
                        int height = texture.height;
                        Texture2D _img = new Texture2D(width / 2, height / 2);
                        _img.SetPixels(0, 0, width / 2, height / 2, texture.GetPixels(0, height / 2 - 1, width / 2, height / 2));
                        _img.Apply();
                        Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height / 2)), new Vector2(0.5f, 0.5f));

                        Texture2D _img2 = new Texture2D(width / 2, height / 2);
                        _img2.SetPixels(0, 0, width / 2, height / 2, texture.GetPixels(width / 2 - 1, height / 2 - 1, width / 2, height / 2));
                        _img2.Apply();
                        Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height / 2)), new Vector2(0.5f, 0.5f));

                        Texture2D _img3 = new Texture2D(width / 2, height / 2);
                        _img3.SetPixels(0, 0, width / 2, height / 2, texture.GetPixels(0, 0, width / 2, height / 2));
                        _img3.Apply();
                        Sprite _sprite3 = Sprite.Create(_img3, new Rect(new Vector2(0, 0), new Vector2(width / 2, height / 2)), new Vector2(0.5f, 0.5f));

                        Texture2D _img4 = new Texture2D(width / 2, height / 2);
                        _img4.SetPixels(0, 0, width / 2, height / 2, texture.GetPixels(width / 2 - 1, 0, width / 2, height / 2));
                        _img4.Apply();
                        Sprite _sprite4 = Sprite.Create(_img4, new Rect(new Vector2(0, 0), new Vector2(width / 2, height / 2)), new Vector2(0.5f, 0.5f));
                        _list.Add(_sprite);
                        _list.Add(_sprite2);
                        _list.Add(_sprite3);
                        _list.Add(_sprite4);
                        // imgs.Add throws if img repeats within a level, so each piece needs its
                        // own img value.
                        imgs.Add(img, _list);
                    }
                    actor.GetComponent<Item>().type = img;
                    break;
                case "2":
                    switch(generalNum)
                    {
                        case 0:
                            //黄忠_v
                            actor = Instantiate(Resources.Load("huangzhong_v")) as GameObject;
                            actor.transform.position = new Vector3(x, y, 0);
                            //截图部分内容
                            {
                                // Vertical piece: the upper half comes first, then the lower half,
                                // matching its two cells' top-to-bottom order in the board string.
                                List<Sprite> _list = new List<Sprite>();
                                Texture2D texture = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                int width = texture.width;
                                int height = texture.height;
                                Texture2D _img = new Texture2D(width, height / 2);
                                _img.SetPixels(0, 0, width, height / 2, texture.GetPixels(0, height / 2 - 1, width, height / 2));
                                _img.Apply();
                                Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                Texture2D _img2 = new Texture2D(width, height / 2);
                                _img2.SetPixels(0, 0, width, height / 2, texture.GetPixels(0, 0, width, height / 2));
                                _img2.Apply();
                                Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                _list.Add(_sprite);
                                _list.Add(_sprite2);
                                imgs.Add(img, _list);
                            }
                            actor.GetComponent<Item>().type = img;
                            break;
                        case 1:
                            //马超_v
                            actor = Instantiate(Resources.Load("machao_v")) as GameObject;
                            actor.transform.position = new Vector3(x, y, 0);
                            //截图部分内容
                            {
                                List<Sprite> _list = new List<Sprite>();
                                Texture2D texture = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                int width = texture.width;
                                int height = texture.height;
                                Texture2D _img = new Texture2D(width, height / 2);
                                _img.SetPixels(0, 0, width, height / 2, texture.GetPixels(0, height / 2 - 1, width, height / 2));
                                _img.Apply();
                                Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                Texture2D _img2 = new Texture2D(width, height / 2);
                                _img2.SetPixels(0, 0, width, height / 2, texture.GetPixels(0, 0, width, height / 2));
                                _img2.Apply();
                                Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                _list.Add(_sprite);
                                _list.Add(_sprite2);
                                imgs.Add(img, _list);
                            }
                            actor.GetComponent<Item>().type = img;
                            break;
                        case 2:
                            //张飞_v
                            actor = Instantiate(Resources.Load("zhangfei_v")) as GameObject;
                            actor.transform.position = new Vector3(x, y, 0);
                            //截图部分内容
                            {
                                List<Sprite> _list = new List<Sprite>();
                                Texture2D texture = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                int width = texture.width;
                                int height = texture.height;
                                Texture2D _img = new Texture2D(width, height / 2);
                                _img.SetPixels(0, 0, width, height / 2, texture.GetPixels(0, height / 2 - 1, width, height / 2));
                                _img.Apply();
                                Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                Texture2D _img2 = new Texture2D(width, height / 2);
                                _img2.SetPixels(0, 0, width, height / 2, texture.GetPixels(0, 0, width, height / 2));
                                _img2.Apply();
                                Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                _list.Add(_sprite);
                                _list.Add(_sprite2);
                                imgs.Add(img, _list);
                            }
                            actor.GetComponent<Item>().type = img;
                            break;
                        case 3:
                            //赵云_v
                            actor = Instantiate(Resources.Load("zhaoyun_v")) as GameObject;
                            actor.transform.position = new Vector3(x, y, 0);
                            //截图部分内容
                            {
                                List<Sprite> _list = new List<Sprite>();
                                Texture2D texture = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                int width = texture.width;
                                int height = texture.height;
                                Texture2D _img = new Texture2D(width, height / 2);
                                _img.SetPixels(0, 0, width, height / 2, texture.GetPixels(0, height / 2 - 1, width, height / 2));
                                _img.Apply();
                                Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                Texture2D _img2 = new Texture2D(width, height / 2);
                                _img2.SetPixels(0, 0, width, height / 2, texture.GetPixels(0, 0, width, height / 2));
                                _img2.Apply();
                                Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                _list.Add(_sprite);
                                _list.Add(_sprite2);
                                imgs.Add(img, _list);
                            }
                            actor.GetComponent<Item>().type = img;
                            break;
                        case 4:
                            //关羽_v
                            actor = Instantiate(Resources.Load("guanyu_v")) as GameObject;
                            actor.transform.position = new Vector3(x, y, 0);
                            //截图部分内容
                            {
                                List<Sprite> _list = new List<Sprite>();
                                Texture2D texture = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                int width = texture.width;
                                int height = texture.height;
                                Texture2D _img = new Texture2D(width, height / 2);
                                _img.SetPixels(0, 0, width, height / 2, texture.GetPixels(0, height / 2 - 1, width, height / 2));
                                _img.Apply();
                                Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                Texture2D _img2 = new Texture2D(width, height / 2);
                                _img2.SetPixels(0, 0, width, height / 2, texture.GetPixels(0, 0, width, height / 2));
                                _img2.Apply();
                                Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                _list.Add(_sprite);
                                _list.Add(_sprite2);
                                imgs.Add(img, _list);
                            }
                            actor.GetComponent<Item>().type = img;
                            break;
                    }
                    generalNum++;
                    break;
                case "3":
                    switch(generalNum)
                    {
                        case 0:
                            //黄忠_h
                            actor = Instantiate(Resources.Load("huangzhong_h")) as GameObject;
                            actor.transform.position = new Vector3(x, y, 0);
                            //截图部分内容
                            {
                                // Horizontal piece: the left half comes first, then the right
                                // half, matching its two cells' left-to-right order in the board
                                // string.
                                List<Sprite> _list = new List<Sprite>();
                                Texture2D texture = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                int width = texture.width;
                                int height = texture.height;
                                Texture2D _img = new Texture2D(width / 2, height);
                                _img.SetPixels(0, 0, width / 2, height, texture.GetPixels(0, 0, width / 2, height));
                                _img.Apply();
                                Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                Texture2D _img2 = new Texture2D(width / 2, height);
                                _img2.SetPixels(0, 0, width / 2, height, texture.GetPixels(width / 2 - 1, 0, width / 2, height));
                                _img2.Apply();
                                Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                _list.Add(_sprite);
                                _list.Add(_sprite2);
                                imgs.Add(img, _list);
                            }
                            actor.GetComponent<Item>().type = img;
                            break;
                        case 1:
                            //马超_h
                            actor = Instantiate(Resources.Load("machao_h")) as GameObject;
                            actor.transform.position = new Vector3(x, y, 0);
                            //截图部分内容
                            {
                                List<Sprite> _list = new List<Sprite>();
                                Texture2D texture = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                int width = texture.width;
                                int height = texture.height;
                                Texture2D _img = new Texture2D(width / 2, height);
                                _img.SetPixels(0, 0, width / 2, height, texture.GetPixels(0, 0, width / 2, height));
                                _img.Apply();
                                Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                Texture2D _img2 = new Texture2D(width / 2, height);
                                _img2.SetPixels(0, 0, width / 2, height, texture.GetPixels(width / 2 - 1, 0, width / 2, height));
                                _img2.Apply();
                                Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                _list.Add(_sprite);
                                _list.Add(_sprite2);
                                imgs.Add(img, _list);
                            }
                            actor.GetComponent<Item>().type = img;
                            break;
                        case 2:
                            //张飞_h
                            actor = Instantiate(Resources.Load("zhangfei_h")) as GameObject;
                            actor.transform.position = new Vector3(x, y, 0);
                            //截图部分内容
                            {
                                List<Sprite> _list = new List<Sprite>();
                                Texture2D texture = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                int width = texture.width;
                                int height = texture.height;
                                Texture2D _img = new Texture2D(width / 2, height);
                                _img.SetPixels(0, 0, width / 2, height, texture.GetPixels(0, 0, width / 2, height));
                                _img.Apply();
                                Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                Texture2D _img2 = new Texture2D(width / 2, height);
                                _img2.SetPixels(0, 0, width / 2, height, texture.GetPixels(width / 2 - 1, 0, width / 2, height));
                                _img2.Apply();
                                Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                _list.Add(_sprite);
                                _list.Add(_sprite2);
                                imgs.Add(img, _list);
                            }
                            actor.GetComponent<Item>().type = img;
                            break;
                        case 3:
                            //赵云_h
                            actor = Instantiate(Resources.Load("zhaoyun_h")) as GameObject;
                            actor.transform.position = new Vector3(x, y, 0);
                            //截图部分内容
                            {
                                List<Sprite> _list = new List<Sprite>();
                                Texture2D texture = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                int width = texture.width;
                                int height = texture.height;
                                Texture2D _img = new Texture2D(width / 2, height);
                                _img.SetPixels(0, 0, width / 2, height, texture.GetPixels(0, 0, width / 2, height));
                                _img.Apply();
                                Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                Texture2D _img2 = new Texture2D(width / 2, height);
                                _img2.SetPixels(0, 0, width / 2, height, texture.GetPixels(width / 2 - 1, 0, width / 2, height));
                                _img2.Apply();
                                Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                _list.Add(_sprite);
                                _list.Add(_sprite2);
                                imgs.Add(img, _list);
                            }
                            actor.GetComponent<Item>().type = img;
                            break;
                        case 4:
                            //关羽_h
                            actor = Instantiate(Resources.Load("guanyu_h")) as GameObject;
                            actor.transform.position = new Vector3(x, y, 0);
                            //截图部分内容
                            {
                                List<Sprite> _list = new List<Sprite>();
                                Texture2D texture = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                int width = texture.width;
                                int height = texture.height;
                                Texture2D _img = new Texture2D(width / 2, height);
                                _img.SetPixels(0, 0, width / 2, height, texture.GetPixels(0, 0, width / 2, height));
                                _img.Apply();
                                Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                Texture2D _img2 = new Texture2D(width / 2, height);
                                _img2.SetPixels(0, 0, width / 2, height, texture.GetPixels(width / 2 - 1, 0, width / 2, height));
                                _img2.Apply();
                                Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                _list.Add(_sprite);
                                _list.Add(_sprite2);
                                imgs.Add(img, _list);
                            }
                            actor.GetComponent<Item>().type = img;
                            break;
                    }
                    generalNum++;
                    break;
                case "4":
                    actor = Instantiate(Resources.Load("pawn")) as GameObject;
                    actor.transform.position = new Vector3(x, y, 0);
                    {
                        List<Sprite> _list = new List<Sprite>();
                        // A one-cell piece uses its sprite whole.
                        _list.Add(actor.GetComponent<SpriteRenderer>().sprite);
                        imgs.Add(img, _list);
                        actor.GetComponent<Item>().type = img;
                    }
                    break;
            }
            // type must be one of "1" to "4", and a two-cell piece must find a prefab; otherwise
            // actor stays null here.
            Items.Add(actor.transform);
        }
    }
    /// <summary>
    /// Returns how many times item occurs in message, which tells a piece's size by how many cells
    /// its character fills. An empty message gives 0.
    /// </summary>
    public int CountItem(string message, char item)
    {
        int count = 0;
        for (int i = 0; i < message.Length; i++)
        {
            if (message[i] == item)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Builds the level's pieces from its 20-character map. Each distinct non-space character is
    /// one piece, and its occurrence count gives its size. Its first occurrence in row-major order
    /// is the piece's top-left cell, from which the centre is derived. Sprites are sliced and
    /// stored in imgs under the character, which also becomes the piece's Item.type, so UpdateMap
    /// writes the same characters back.
    /// </summary>
    void changeScenes2(int num)
    {
        imgs.Clear();
        // Reads the map through CheckpointNow rather than num; both callers set CheckpointNow to
        // num first.
        NowMap = data[CheckpointNow]["map"].ToString();
        AIbutton.SetActive(true);
        AIPanel.SetActive(false);
        stepNums = 0;
        steps.text = "步数:" + stepNums;
        CheckpointNowName = data[num]["name"].ToString();
        guaqia.text = "关卡:" + CheckpointNowName;
        PlayerPrefs.SetInt("level", num);
        int generalNum = 0;
        //根据地图信息加载信息
        HashSet<char> appeared = new HashSet<char>();
        for (int i = 0; i < NowMap.Length; ++i)
        {
            char ch = NowMap[i];
            if (ch != ' ' && !appeared.Contains(ch))
            {  // ignore spaces and previously appeared characters
                appeared.Add(ch);
                int x = 0;
                int y = 0;
                int type=0;
                switch (CountItem(NowMap,ch))
                {
                    case 1:
                        // Cell index i maps to column i % 4 and row i / 4, then to world x = 2 *
                        // column - 3 and y = 5 - 2 * row. Example: i = 6 gives column 2, row 1,
                        // point (1,3).
                        x = i % 4;
                        y = i / 4;
                        x = x * 2 - 3;
                        y = -y * 2 + 5;
                        type = 4;
                        //卒
                        break;
                    case 2:
                        // With two cells, the piece is treated as horizontal if the character
                        // appears twice in a row in the string, and its centre moves 1 to the
                        // right of the first cell; otherwise it is vertical and its centre moves 1
                        // down. Example: 'a' at indices 1 and 2 gives a first cell of (-1,5) and a
                        // centre of (0,5).
                        string temp = ch.ToString() + ch.ToString();
                        // Logs the doubled character and the map to the Unity console.
                        print("C2:" + temp + "  " + NowMap);
                        if (NowMap.Contains(temp))
                        {
                            //横
                            type = 3;
                            x = i % 4;
                            y = i / 4;
                            x = x * 2 - 3;
                            y = -y * 2 + 5;
                            x = x + 1;
                        }
                        else
                        {
                            //竖
                            type = 2;
                            x = i % 4;
                            y = i / 4;
                            x = x * 2 - 3;
                            y = -y * 2 + 5;
                            y = y - 1;
                        }
                        break;
                    case 4:
                        // With four cells, the piece is the 2x2 block, centred 1 right and 1 down
                        // of its top-left cell. Example: a first occurrence at i = 1 gives cell
                        // (-1,5) and centre (0,4).
                        type = 1;//曹操
                        x = i % 4;
                        y = i / 4;
                        x = x * 2 - 3;
                        y = -y * 2 + 5;
                        y = y - 1;
                        x = x + 1;
                        break;
                }
                // A count other than 1, 2 or 4 leaves type at 0, so no prefab is chosen for that
                // character.
                GameObject actor = null;
                // Prefab choice and sprite slicing mirror changeScenes, keyed by the map character
                // instead of an img name.
                switch (type)
                {
                    case 1:
                        //曹操
                        actor = Instantiate(Resources.Load("caocao")) as GameObject;
                        actor.transform.position = new Vector3(x, y, 0);
                        caocao = actor.transform;
                        //截图部分内容
                        {
                            List<Sprite> _list = new List<Sprite>();
                            Texture2D img = actor.GetComponent<SpriteRenderer>().sprite.texture;
                            int width = img.width;
                            int height = img.height;
                            Texture2D _img = new Texture2D(width / 2, height / 2);
                            _img.SetPixels(0, 0, width / 2, height / 2, img.GetPixels(0, height / 2 - 1, width / 2, height / 2));
                            _img.Apply();
                            Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height / 2)), new Vector2(0.5f, 0.5f));

                            Texture2D _img2 = new Texture2D(width / 2, height / 2);
                            _img2.SetPixels(0, 0, width / 2, height / 2, img.GetPixels(width / 2 - 1, height / 2 - 1, width / 2, height / 2));
                            _img2.Apply();
                            Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height / 2)), new Vector2(0.5f, 0.5f));

                            Texture2D _img3 = new Texture2D(width / 2, height / 2);
                            _img3.SetPixels(0, 0, width / 2, height / 2, img.GetPixels(0, 0, width / 2, height / 2));
                            _img3.Apply();
                            Sprite _sprite3 = Sprite.Create(_img3, new Rect(new Vector2(0, 0), new Vector2(width / 2, height / 2)), new Vector2(0.5f, 0.5f));

                            Texture2D _img4 = new Texture2D(width / 2, height / 2);
                            _img4.SetPixels(0, 0, width / 2, height / 2, img.GetPixels(width / 2 - 1, 0, width / 2, height / 2));
                            _img4.Apply();
                            Sprite _sprite4 = Sprite.Create(_img4, new Rect(new Vector2(0, 0), new Vector2(width / 2, height / 2)), new Vector2(0.5f, 0.5f));
                            _list.Add(_sprite);
                            _list.Add(_sprite2);
                            _list.Add(_sprite3);
                            _list.Add(_sprite4);
                            imgs.Add(ch.ToString(), _list);
                        }
                        actor.GetComponent<Item>().type = ch.ToString();
                        break;
                    case 2:
                        switch (generalNum)
                        {
                            case 0:
                                //黄忠_v
                                actor = Instantiate(Resources.Load("huangzhong_v")) as GameObject;
                                actor.transform.position = new Vector3(x, y, 0);
                                //截图部分内容
                                {
                                    List<Sprite> _list = new List<Sprite>();
                                    Texture2D img = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                    int width = img.width;
                                    int height = img.height;
                                    Texture2D _img = new Texture2D(width, height / 2);

                                    _img.SetPixels(0, 0, width, height / 2, img.GetPixels(0, height / 2 - 1, width, height / 2));
                                    _img.Apply();
                                    Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));


                                    Texture2D _img2 = new Texture2D(width, height / 2);
                                    _img2.SetPixels(0, 0, width, height / 2, img.GetPixels(0, 0, width, height / 2));
                                    _img2.Apply();
                                    Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                    _list.Add(_sprite);
                                    _list.Add(_sprite2);
                                    imgs.Add(ch.ToString(), _list);
                                }
                                actor.GetComponent<Item>().type = ch.ToString();
                                break;
                            case 1:
                                //马超_v
                                actor = Instantiate(Resources.Load("machao_v")) as GameObject;
                                actor.transform.position = new Vector3(x, y, 0);
                                //截图部分内容
                                {
                                    List<Sprite> _list = new List<Sprite>();
                                    Texture2D img = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                    int width = img.width;
                                    int height = img.height;
                                    Texture2D _img = new Texture2D(width, height / 2);

                                    _img.SetPixels(0, 0, width, height / 2, img.GetPixels(0, height / 2 - 1, width, height / 2));
                                    _img.Apply();
                                    Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));


                                    Texture2D _img2 = new Texture2D(width, height / 2);
                                    _img2.SetPixels(0, 0, width, height / 2, img.GetPixels(0, 0, width, height / 2));
                                    _img2.Apply();
                                    Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                    _list.Add(_sprite);
                                    _list.Add(_sprite2);
                                    imgs.Add(ch.ToString(), _list);
                                }
                                actor.GetComponent<Item>().type = ch.ToString();
                                break;
                            case 2:
                                //张飞_v
                                actor = Instantiate(Resources.Load("zhangfei_v")) as GameObject;
                                actor.transform.position = new Vector3(x, y, 0);
                                //截图部分内容
                                {
                                    List<Sprite> _list = new List<Sprite>();
                                    Texture2D img = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                    int width = img.width;
                                    int height = img.height;
                                    Texture2D _img = new Texture2D(width, height / 2);

                                    _img.SetPixels(0, 0, width, height / 2, img.GetPixels(0, height / 2 - 1, width, height / 2));
                                    _img.Apply();
                                    Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));


                                    Texture2D _img2 = new Texture2D(width, height / 2);
                                    _img2.SetPixels(0, 0, width, height / 2, img.GetPixels(0, 0, width, height / 2));
                                    _img2.Apply();
                                    Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                    _list.Add(_sprite);
                                    _list.Add(_sprite2);
                                    imgs.Add(ch.ToString(), _list);
                                }
                                actor.GetComponent<Item>().type = ch.ToString();
                                break;
                            case 3:
                                //赵云_v
                                actor = Instantiate(Resources.Load("zhaoyun_v")) as GameObject;
                                actor.transform.position = new Vector3(x, y, 0);
                                //截图部分内容
                                {
                                    List<Sprite> _list = new List<Sprite>();
                                    Texture2D img = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                    int width = img.width;
                                    int height = img.height;
                                    Texture2D _img = new Texture2D(width, height / 2);

                                    _img.SetPixels(0, 0, width, height / 2, img.GetPixels(0, height / 2 - 1, width, height / 2));
                                    _img.Apply();
                                    Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));


                                    Texture2D _img2 = new Texture2D(width, height / 2);
                                    _img2.SetPixels(0, 0, width, height / 2, img.GetPixels(0, 0, width, height / 2));
                                    _img2.Apply();
                                    Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                    _list.Add(_sprite);
                                    _list.Add(_sprite2);
                                    imgs.Add(ch.ToString(), _list);
                                }
                                actor.GetComponent<Item>().type = ch.ToString();
                                break;
                            case 4:
                                //关羽_v
                                actor = Instantiate(Resources.Load("guanyu_v")) as GameObject;
                                actor.transform.position = new Vector3(x, y, 0);
                                //截图部分内容
                                {
                                    List<Sprite> _list = new List<Sprite>();
                                    Texture2D img = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                    int width = img.width;
                                    int height = img.height;
                                    Texture2D _img = new Texture2D(width, height / 2);

                                    _img.SetPixels(0, 0, width, height / 2, img.GetPixels(0, height / 2 - 1, width, height / 2));
                                    _img.Apply();
                                    Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));


                                    Texture2D _img2 = new Texture2D(width, height / 2);
                                    _img2.SetPixels(0, 0, width, height / 2, img.GetPixels(0, 0, width, height / 2));
                                    _img2.Apply();
                                    Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width, height / 2)), new Vector2(0.5f, 0.5f));

                                    _list.Add(_sprite);
                                    _list.Add(_sprite2);
                                    imgs.Add(ch.ToString(), _list);
                                }
                                actor.GetComponent<Item>().type = ch.ToString();
                                break;
                        }
                        generalNum++;
                        break;
                    case 3:
                        switch (generalNum)
                        {
                            case 0:
                                //黄忠_h
                                actor = Instantiate(Resources.Load("huangzhong_h")) as GameObject;
                                actor.transform.position = new Vector3(x, y, 0);
                                //截图部分内容
                                {
                                    List<Sprite> _list = new List<Sprite>();
                                    Texture2D img = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                    int width = img.width;
                                    int height = img.height;
                                    Texture2D _img = new Texture2D(width / 2, height);
                                    _img.SetPixels(0, 0, width / 2, height, img.GetPixels(0, 0, width / 2, height));
                                    _img.Apply();
                                    Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                    Texture2D _img2 = new Texture2D(width / 2, height);
                                    _img2.SetPixels(0, 0, width / 2, height, img.GetPixels(width / 2 - 1, 0, width / 2, height));
                                    _img2.Apply();
                                    Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                    _list.Add(_sprite);
                                    _list.Add(_sprite2);
                                    imgs.Add(ch.ToString(), _list);
                                }
                                actor.GetComponent<Item>().type = ch.ToString();
                                break;
                            case 1:
                                //马超_h
                                actor = Instantiate(Resources.Load("machao_h")) as GameObject;
                                actor.transform.position = new Vector3(x, y, 0);
                                //截图部分内容
                                {
                                    List<Sprite> _list = new List<Sprite>();
                                    Texture2D img = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                    int width = img.width;
                                    int height = img.height;
                                    Texture2D _img = new Texture2D(width / 2, height);
                                    _img.SetPixels(0, 0, width / 2, height, img.GetPixels(0, 0, width / 2, height));
                                    _img.Apply();
                                    Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                    Texture2D _img2 = new Texture2D(width / 2, height);
                                    _img2.SetPixels(0, 0, width / 2, height, img.GetPixels(width / 2 - 1, 0, width / 2, height));
                                    _img2.Apply();
                                    Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                    _list.Add(_sprite);
                                    _list.Add(_sprite2);
                                    imgs.Add(ch.ToString(), _list);
                                }
                                actor.GetComponent<Item>().type = ch.ToString();
                                break;
                            case 2:
                                //张飞_h
                                actor = Instantiate(Resources.Load("zhangfei_h")) as GameObject;
                                actor.transform.position = new Vector3(x, y, 0);
                                //截图部分内容
                                {
                                    List<Sprite> _list = new List<Sprite>();
                                    Texture2D img = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                    int width = img.width;
                                    int height = img.height;
                                    Texture2D _img = new Texture2D(width / 2, height);
                                    _img.SetPixels(0, 0, width / 2, height, img.GetPixels(0, 0, width / 2, height));
                                    _img.Apply();
                                    Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                    Texture2D _img2 = new Texture2D(width / 2, height);
                                    _img2.SetPixels(0, 0, width / 2, height, img.GetPixels(width / 2 - 1, 0, width / 2, height));
                                    _img2.Apply();
                                    Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                    _list.Add(_sprite);
                                    _list.Add(_sprite2);
                                    imgs.Add(ch.ToString(), _list);
                                }
                                actor.GetComponent<Item>().type = ch.ToString();
                                break;
                            case 3:
                                //赵云_h
                                actor = Instantiate(Resources.Load("zhaoyun_h")) as GameObject;
                                actor.transform.position = new Vector3(x, y, 0);
                                //截图部分内容
                                {
                                    List<Sprite> _list = new List<Sprite>();
                                    Texture2D img = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                    int width = img.width;
                                    int height = img.height;
                                    Texture2D _img = new Texture2D(width / 2, height);
                                    _img.SetPixels(0, 0, width / 2, height, img.GetPixels(0, 0, width / 2, height));
                                    _img.Apply();
                                    Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                    Texture2D _img2 = new Texture2D(width / 2, height);
                                    _img2.SetPixels(0, 0, width / 2, height, img.GetPixels(width / 2 - 1, 0, width / 2, height));
                                    _img2.Apply();
                                    Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                    _list.Add(_sprite);
                                    _list.Add(_sprite2);
                                    imgs.Add(ch.ToString(), _list);
                                }
                                actor.GetComponent<Item>().type = ch.ToString();
                                break;
                            case 4:
                                //关羽_h
                                actor = Instantiate(Resources.Load("guanyu_h")) as GameObject;
                                actor.transform.position = new Vector3(x, y, 0);
                                //截图部分内容
                                {
                                    List<Sprite> _list = new List<Sprite>();
                                    Texture2D img = actor.GetComponent<SpriteRenderer>().sprite.texture;
                                    int width = img.width;
                                    int height = img.height;
                                    Texture2D _img = new Texture2D(width / 2, height);
                                    _img.SetPixels(0, 0, width / 2, height, img.GetPixels(0, 0, width / 2, height));
                                    _img.Apply();
                                    Sprite _sprite = Sprite.Create(_img, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                    Texture2D _img2 = new Texture2D(width / 2, height);
                                    _img2.SetPixels(0, 0, width / 2, height, img.GetPixels(width / 2 - 1, 0, width / 2, height));
                                    _img2.Apply();
                                    Sprite _sprite2 = Sprite.Create(_img2, new Rect(new Vector2(0, 0), new Vector2(width / 2, height)), new Vector2(0.5f, 0.5f));

                                    _list.Add(_sprite);
                                    _list.Add(_sprite2);
                                    imgs.Add(ch.ToString(), _list);
                                }
                                actor.GetComponent<Item>().type = ch.ToString();
                                break;
                        }
                        generalNum++;
                        break;
                    case 4:
                        actor = Instantiate(Resources.Load("pawn")) as GameObject;
                        actor.transform.position = new Vector3(x, y, 0);
                        {
                            List<Sprite> _list = new List<Sprite>();
                            _list.Add(actor.GetComponent<SpriteRenderer>().sprite);
                            imgs.Add(ch.ToString(), _list);
                            actor.GetComponent<Item>().type = ch.ToString();
                        }
                        break;
                }
                Items.Add(actor.transform);
            }
        }
    }
    /// <summary>
    /// Moves to the next level, wrapping to the first after the last (with 10 levels, index 9 goes
    /// to 0). It rebuilds pieces, occupancy and UI in the same order as Begin, and changeScenes2
    /// saves the new index.
    /// </summary>
    public void NextCheckpoint()
    {
        isController = false;

        audios.PlayOneShot(pop2);
        for (int i = 0; i < Items.Count; i++)
        {
            Destroy(Items[i].gameObject);
        }
        Items.Clear();
        CheckpointNow = (CheckpointNow + 1) % data.Count;
        changeScenes2(CheckpointNow);
        InitPoss();
        SetPointUsePiece();
        win.SetActive(false);
        isController = true;
    }
    /// <summary>
    /// Reads the content text asset from Resources, parses it with LitJson and keeps only its
    /// "data" array. It appends one dropdown option per level name in array order, so option index
    /// and data index agree when the dropdown starts with no options. The caption is set to the
    /// first level's name, which Begin reads to pick a level.
    /// </summary>
    void loadjson()
    {
        TextAsset TEXT = Resources.Load<TextAsset>("content");
        data = JsonMapper.ToObject(TEXT.text);
        data = data["data"];
        for (int i=0;i<data.Count;i++)
        {
            Dropdown.OptionData temp = new Dropdown.OptionData();
            temp.text = data[i]["name"].ToString();
            down.options.Add(temp);
        }
        down.captionText.text = data[0]["name"].ToString();
    }
    /// <summary>
    /// Plays the click sound and asks the application to quit; Application.Quit has no effect in
    /// the editor.
    /// </summary>
    public void CloseApp()
    {
        audios.PlayOneShot(pop2);
        Application.Quit();
    }
    /// <summary>
    /// Returns to the start screen. Input is turned off, the preview panel is hidden, and the
    /// dropdown is set back to the saved level index. The pieces stay in place until the next Begin
    /// destroys them.
    /// </summary>
    public void BackMain()
    {
        isController = false;
        AIbutton.SetActive(true);
        AIPanel.SetActive(false);
        if (PlayerPrefs.HasKey("level"))
        {
            down.SetValueWithoutNotify(PlayerPrefs.GetInt("level"));
        }
        audios.PlayOneShot(pop2);
        BeginUI.SetActive(true);
        win.SetActive(false);
        
    }
    /// <summary>
    /// AI按钮
    /// </summary>
    public void AIButton()
    {
        // Only asks the Example component to ShowRewardAd; the solver itself is started through
        // OpenTOAI.
        this.GetComponent<Example>().ShowRewardAd();
    }
    /// <summary>
    /// Starts the solver. It swaps the preview button for the panel, shows the loading UI and runs
    /// ThreadToAI on a new thread. NowAIlist is replaced with an empty list and IsAi is raised
    /// before the thread starts, so Update waits for this run's result.
    /// </summary>
    public void OpenTOAI()
    {
        AIbutton.SetActive(false);
        AIPanel.SetActive(true);

        NowAIlist = new List<string>();
        IsAi = true;
        UILoading.SetActive(true);

        childRef = new ThreadStart(ThreadToAI);
        childThread = new Thread(childRef);
        childThread.Start();
    }
    /// <summary>
    /// Runs on the worker thread. It passes the current NowMap to Huarongdao.Scan and publishes the
    /// returned list by assigning NowAIlist, which Update reads; it touches no Unity objects.
    /// </summary>
    public void ThreadToAI()
    {
        Huarongdao hua = new Huarongdao();
        NowAIlist = hua.Scan(NowMap);
    }
    /// <summary>
    /// Draws board num of NowAIlist into the GridPraent images. For each character it counts how
    /// many times that character has already appeared in the string and uses that count to index
    /// the character's sprite slices, so a piece's cells receive its slices in row-major order.
    /// Example: a 2x2 piece '1' at indices 1, 2, 5 and 6 gets slices 0 to 3, that is top-left,
    /// top-right, bottom-left and bottom-right.
    /// </summary>
    void ToAILevel(int num)
    {
        string temp = NowAIlist[num];
        // Holds, per character, the slice index used for its most recent cell.
        Dictionary<string, int> allnum = new Dictionary<string, int>();
        for (int i = 0; i < temp.Length; i++)
        {
            char t = temp[i];
            int part = 0;
            string tempstr = t.ToString();
            switch (t)
            {
                // Digits '0' to '9' are all handled the same way. imgs[tempstr] throws
                // KeyNotFoundException if the digit was not a piece character of the loaded level.
                case '0':
                    if (allnum.ContainsKey(tempstr))
                    {
                        part = allnum[tempstr];
                        part++;
                        allnum[tempstr] = part;
                        GridPraent[i].sprite = imgs[tempstr][part];
                    }
                    else
                    {
                        allnum.Add(tempstr, 0);
                        GridPraent[i].sprite = imgs[tempstr][0];
                    }
                    break;
                case '1':
                    if (allnum.ContainsKey(tempstr))
                    {
                        part = allnum[tempstr];
                        part++;
                        allnum[tempstr] = part;
                        GridPraent[i].sprite = imgs[tempstr][part];
                    }
                    else
                    {
                        allnum.Add(tempstr, 0);
                        GridPraent[i].sprite = imgs[tempstr][0];
                    }
                    break;
                case '2':
                    if (allnum.ContainsKey(tempstr))
                    {
                        part = allnum[tempstr];
                        part++;
                        allnum[tempstr] = part;
                        GridPraent[i].sprite = imgs[tempstr][part];
                    }
                    else
                    {
                        allnum.Add(tempstr, 0);
                        GridPraent[i].sprite = imgs[tempstr][0];
                    }
                    break;
                case '3':
                    if (allnum.ContainsKey(tempstr))
                    {
                        part = allnum[tempstr];
                        part++;
                        allnum[tempstr] = part;
                        GridPraent[i].sprite = imgs[tempstr][part];
                    }
                    else
                    {
                        allnum.Add(tempstr, 0);
                        GridPraent[i].sprite = imgs[tempstr][0];
                    }
                    break;
                case '4':
                    if (allnum.ContainsKey(tempstr))
                    {
                        part = allnum[tempstr];
                        part++;
                        allnum[tempstr] = part;
                        GridPraent[i].sprite = imgs[tempstr][part];
                    }
                    else
                    {
                        allnum.Add(tempstr, 0);
                        GridPraent[i].sprite = imgs[tempstr][0];
                    }
                    break;
                case '5':
                    if (allnum.ContainsKey(tempstr))
                    {
                        part = allnum[tempstr];
                        part++;
                        allnum[tempstr] = part;
                        GridPraent[i].sprite = imgs[tempstr][part];
                    }
                    else
                    {
                        allnum.Add(tempstr, 0);
                        GridPraent[i].sprite = imgs[tempstr][0];
                    }
                    break;
                case '6':
                    if (allnum.ContainsKey(tempstr))
                    {
                        part = allnum[tempstr];
                        part++;
                        allnum[tempstr] = part;
                        GridPraent[i].sprite = imgs[tempstr][part];
                    }
                    else
                    {
                        allnum.Add(tempstr, 0);
                        GridPraent[i].sprite = imgs[tempstr][0];
                    }
                    break;
                case '7':
                    if (allnum.ContainsKey(tempstr))
                    {
                        part = allnum[tempstr];
                        part++;
                        allnum[tempstr] = part;
                        GridPraent[i].sprite = imgs[tempstr][part];
                    }
                    else
                    {
                        allnum.Add(tempstr, 0);
                        GridPraent[i].sprite = imgs[tempstr][0];
                    }
                    break;
                case '8':
                    if (allnum.ContainsKey(tempstr))
                    {
                        part = allnum[tempstr];
                        part++;
                        allnum[tempstr] = part;
                        GridPraent[i].sprite = imgs[tempstr][part];
                    }
                    else
                    {
                        allnum.Add(tempstr, 0);
                        GridPraent[i].sprite = imgs[tempstr][0];
                    }
                    break;
                case '9':
                    if (allnum.ContainsKey(tempstr))
                    {
                        part = allnum[tempstr];
                        part++;
                        allnum[tempstr] = part;
                        GridPraent[i].sprite = imgs[tempstr][part];
                    }
                    else
                    {
                        allnum.Add(tempstr, 0);
                        GridPraent[i].sprite = imgs[tempstr][0];
                    }
                    break;
                // Empty cells clear the image.
                case ' ':
                    GridPraent[i].sprite = null;
                    break;
            }
            // Every cell is tinted light grey, including cells whose character is outside the
            // cases above and so keep their previous sprite.
            GridPraent[i].color = new Color(0.9f,0.9f,0.9f);
        }
    }
    /// <summary>
    /// Moves the preview index by num and clamps it to 0..Count-1 before drawing. Example: with 5
    /// boards and AInum at 4, num = 1 gives 5, which is clamped back to 4.
    /// </summary>
    public void ToChangeAILevel(int num)
    {
        AInum += num;
        audios.PlayOneShot(pop2);
        if(AInum<0)
        {
            AInum = 0;
        }
        if (AInum >= NowAIlist.Count)
        {
            AInum = NowAIlist.Count-1;
        }
        ToAILevel(AInum);
    }
}
