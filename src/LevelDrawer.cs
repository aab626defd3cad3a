/*
 * Runs a play-mode level editor. Awake maps each key in an 8 by 3 key matrix to the prefab in the
 * same cell of four matrices, one per draw mode. Each Update reads keyboard and mouse to switch
 * mode, pick a prefab, cycle the parent, and place or undo instances under the parent. Placing
 * needs `use` set and Space held; Near and Far snap to a tile grid aligned to the parent, while
 * Object and Spawner place freely or snap to half units with Left Shift. The draw mode sets the
 * cursor sprite, its sorting and the FieldGeneratorUI key map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Field;
using Sirenix.OdinInspector;
using UnityEngine;

public class LevelDrawer : SerializedMonoBehaviour
{
  public static bool isPlaying { get; private set; }

  private const int width = 8;
  private const int height = 3;

  [SerializeField]
  private bool use = false;
  [SerializeField]
  private float camSpeed = 1f;
  [ShowInInspector]
  private string cursorLayer => cursor.sortingLayerName;
  [ShowInInspector]
  private int cursorOrder => cursor.sortingOrder;


  [Button]
  void InvalidatedCheck()
  {
    var set = new HashSet<PlatformSet>();
    foreach (var platformSet in FindObjectsOfType<PlatformSet>())
      foreach (Transform t1 in platformSet.transform)
        if (t1.name.ToLower().Contains("near"))
          foreach (Transform t2 in t1)
            if (t2.name.ToLower().Contains("far"))
              set.Add(platformSet);

    var strings = set
              .Select(s => s.name);
    strings.ForEach(Debug.Log);

  }

  [SerializeField]
  private SpriteRenderer cursor = null;

  /// <summary>The key map: it follows the mode's tab, its pieces' sprites and the chosen key.</summary>
  [SerializeField]
  private FieldGeneratorUI fieldGeneratorUI = null;

  [SerializeField]
  private float tileWidth = 1.28f;

  [Header("Target")]
  [OnValueChanged(nameof(OnUpdateParent))]
  [ReadOnly]
  [SerializeField]
  private Transform parent = null;


  [PreviewField(100, ObjectFieldAlignment.Center), HideLabel]
  [Space(10)]
  private GameObject currentPrefab = null;

  private bool pressTab = false;

  [HideIf(nameof(pressTab))]
  [ShowIf(nameof(drawType), DrawType.Near)]
  [TableMatrix(SquareCells = true)]
  [SerializeField]
  private GameObject[,] nearPrefabs = new GameObject[width, height];
  /// <summary>
  /// Filled in Awake from cells that hold a prefab; two filled cells in one matrix with the same
  /// key make Dictionary.Add throw.
  /// </summary>
  private Dictionary<KeyCode, GameObject> keyToNearPrefab;

  [HideIf(nameof(pressTab))]
  [ShowIf(nameof(drawType), DrawType.Far)]
  [TableMatrix(SquareCells = true)]
  [SerializeField]
  private GameObject[,] farPrefabs = new GameObject[width, height];
  private Dictionary<KeyCode, GameObject> keyToFarPrefab;

  [HideIf(nameof(pressTab))]
  [ShowIf(nameof(drawType), DrawType.Object)]
  [TableMatrix(SquareCells = true)]
  [SerializeField]
  private GameObject[,] objectPrefabs = new GameObject[width, height];
  private Dictionary<KeyCode, GameObject> keyToObjectPrefab;
  [HideIf(nameof(pressTab))]
  [ShowIf(nameof(drawType), DrawType.Spawner)]
  [TableMatrix(SquareCells = true)]
  [SerializeField]
  private GameObject[,] spawnerPrefabs = new GameObject[width, height];
  private Dictionary<KeyCode, GameObject> keyToSpawnerPrefab;

  [OnValueChanged(nameof(OnUpdateDrawType))]
  [SerializeField]
  private DrawType drawType;
  private enum DrawType
  {
    Near,
    Far,
    Object,
    Spawner,
  }

  [ShowIf(nameof(pressTab))]
  [TableMatrix(SquareCells = true)]
  [SerializeField]
  private KeyCode[,] keys = new KeyCode[width, height];

  /// <summary>
  /// Holds instances placed this session with the newest on top, so Escape removes them in reverse
  /// order.
  /// </summary>
  private Stack<GameObject> stack = null;

  /// <summary>
  /// The grid origin, taken as the parent's position modulo tileWidth and recomputed each frame.
  /// </summary>
  private Vector3 center;


  void Awake()
  {
    isPlaying = true;
    stack = new Stack<GameObject>();

    keyToNearPrefab = new Dictionary<KeyCode, GameObject>();
    keyToFarPrefab = new Dictionary<KeyCode, GameObject>();
    keyToObjectPrefab = new Dictionary<KeyCode, GameObject>();
    keyToSpawnerPrefab = new Dictionary<KeyCode, GameObject>();
    for (int x = 0; x < width; x++)
      for (int y = 0; y < height; y++)
      {
        var key = keys[x, y];
        var near = nearPrefabs[x, y];
        var far = farPrefabs[x, y];
        var obj = objectPrefabs[x, y];
        var spawner = spawnerPrefabs[x, y];
        if (near != null)
          keyToNearPrefab.Add(key, near);
        if (far != null)
          keyToFarPrefab.Add(key, far);
        if (obj != null)
          keyToObjectPrefab.Add(key, obj);
        if (spawner != null)
          keyToSpawnerPrefab.Add(key, spawner);
      }
    OnUpdateDrawType();
  }

  private void OnUpdateDrawType()
  {
    Debug.Log(drawType);
    if (drawType == DrawType.Near)
    {
      // Cell [0,0] of the chosen matrix must hold a prefab with a SpriteRenderer, because its
      // sprite is copied to the cursor below.
      currentPrefab = nearPrefabs[0, 0];
      cursor.sortingLayerName = "Platform Set";
      cursor.sortingOrder = 1;
      // Shifts the cursor half a tile on every axis, e.g. -0.64 for a 1.28 tile; Object and
      // Spawner cursors stay centred.
      cursor.transform.localPosition = Vector3.one * -tileWidth / 2f;
    }
    else if (drawType == DrawType.Far)
    {
      currentPrefab = farPrefabs[0, 0];
      cursor.sortingLayerName = "Platform Set";
      cursor.sortingOrder = -1;
      cursor.transform.localPosition = Vector3.one * -tileWidth / 2f;
    }
    else if (drawType == DrawType.Object)
    {
      cursor.sortingLayerName = "Platform Set";
      currentPrefab = objectPrefabs[0, 0];
      cursor.transform.localPosition = Vector3.zero;
    }
    else if (drawType == DrawType.Spawner)
    {
      cursor.sortingLayerName = "Default";
      currentPrefab = spawnerPrefabs[0, 0];
      cursor.transform.localPosition = Vector3.zero;
    }
    Debug.Log(cursor.flipX);
    Debug.Log(drawType);
    cursor.flipX = drawType == DrawType.Spawner;
    cursor.sprite = currentPrefab.GetComponent<SpriteRenderer>().sprite;

    // Indexing by the enum value relies on this array order matching Near, Far, Object, Spawner.
    var prefabs = new[] { nearPrefabs, farPrefabs, objectPrefabs, spawnerPrefabs }[(int)drawType];
    var sprites = new Sprite[width, height];
    for (int x = 0; x < width; x++)
      for (int y = 0; y < height; y++)
        sprites[x, y] = prefabs[x, y] ? prefabs[x, y].GetComponent<SpriteRenderer>().sprite : null;
    fieldGeneratorUI.SelectTab((int)drawType);
    fieldGeneratorUI.SetSprites(sprites);
    fieldGeneratorUI.Select(0, 0);
  }


  void OnUpdateParent()
  {
    if (parent == null)
      return;
    // Fars is checked last, so a name holding both picks Far; other names leave the mode
    // unchanged.
    if (parent.name.Contains("Nears"))
      drawType = DrawType.Near;
    if (parent.name.Contains("Fars"))
      drawType = DrawType.Far;
  }

  /// <summary>
  /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the camera moves camSpeed units
  /// per second while an arrow is held.
  /// </summary>
  void FixedUpdate()
  {
    if (Input.GetKey(KeyCode.LeftArrow))
    {
      Camera.main.transform.position +=
                Vector3.left * camSpeed * Time.deltaTime;
    }
    if (Input.GetKey(KeyCode.RightArrow))
    {
      Camera.main.transform.position +=
                Vector3.right * camSpeed * Time.deltaTime;
    }
  }

  void Update()
  {
    pressTab = Input.GetKey(KeyCode.Tab);
    if (Input.GetKeyDown(KeyCode.Alpha1))
    {
      drawType = DrawType.Near;
      OnUpdateDrawType();
    }
    if (Input.GetKeyDown(KeyCode.Alpha2))
    {
      drawType = DrawType.Far;
      OnUpdateDrawType();
    }
    if (Input.GetKeyDown(KeyCode.Alpha3))
    {
      drawType = DrawType.Object;
      OnUpdateDrawType();
    }
    if (Input.GetKeyDown(KeyCode.Alpha4))
    {
      drawType = DrawType.Spawner;
      OnUpdateDrawType();
    }

    // Without a parent only mode switching works; undo, placing and key selection all need one.
    if (parent == null)
      return;
    if (Input.GetKeyDown(KeyCode.Escape) && stack.Count > 0)
      Destroy(stack.Pop());

    if (Input.GetKeyDown(KeyCode.BackQuote))
    {
      var index = 0;
      for (int i = 0; i < parent.parent.childCount; i++)
      {
        if (parent.parent.GetChild(i) != parent)
          continue;
        // Moves to the next sibling and wraps: with three siblings and the parent at index 2, (2 +
        // 1) % 3 gives 0.
        index = (i + 1) % parent.parent.childCount;
        parent = parent.parent.GetChild(index);
        break;
      }
    }

    var scroll = Input.GetAxis("Mouse ScrollWheel");
    if (scroll < 0)
      cursor.sortingOrder -= 1;
    if (0 < scroll)
      cursor.sortingOrder += 1;

    // C# % keeps the dividend's sign: x 3.0 with a 1.28 tile gives 0.44, while x -3.0 gives -0.44.
    center = new Vector3(
          parent.transform.position.x % tileWidth,
          parent.transform.position.y % tileWidth
    );

    if (!use)
      return;
    var show = Input.GetKey(KeyCode.Space);
    cursor.gameObject.SetActive(show);

    if (show)
    {
      // While Space is held, only the current parent stays visible among its siblings.
      foreach (Transform child in parent.parent)
        child.gameObject.SetActive(child == parent);
      var worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
      worldPos.z = 0;
      if (drawType != DrawType.Object && drawType != DrawType.Spawner)
      {
        // The cast to int truncates toward zero, so coordinates left of or below the grid origin
        // snap one tile off; the decrements below correct this.
        var tileX = (int)((worldPos.x - center.x) / tileWidth);
        var tileY = (int)((worldPos.y - center.y) / tileWidth);

        // Example: an offset of -0.5 over 1.28 is -0.39, which truncates to 0, so tileX becomes -1
        // and the cursor lands at center.x - 1.28.
        if ((worldPos.x - center.x) / tileWidth < tileX)
          tileX--;
        if ((worldPos.y - center.y) / tileWidth < tileY)
          tileY--;

        var x = center.x + tileX * tileWidth;
        var y = center.y + tileY * tileWidth;
        worldPos.x = x;
        worldPos.y = y;
      }
      else if (Input.GetKey(KeyCode.LeftShift))
      {
        double x = worldPos.x;
        double y = worldPos.y;
        // Rounds to the nearest half unit: 1.3 doubles to 2.6, rounds to 3 and gives 1.5.
        // Math.Round breaks ties to even, so 1.25 gives 1.0.
        x = Math.Round(x * 2) / 2;
        y = Math.Round(y * 2) / 2;
        worldPos = new Vector2((float)x, (float)y);
      }

      cursor.transform.position = worldPos;

      if (Input.GetMouseButtonDown(0))
      {
        var g = Instantiate(currentPrefab, worldPos, Quaternion.identity, parent);
        g.transform.position = worldPos;

        stack.Push(g);

        var sr = g.GetComponent<SpriteRenderer>();
        sr.sortingLayerName = cursor.sortingLayerName;
        sr.sortingOrder = cursor.sortingOrder + 1;

        // Spawner instances start at order -1, and a coroutine built from action.After(.3f)
        // switches their renderer on.
        if (drawType == DrawType.Spawner)
        {
          sr.sortingOrder = -1;
          var action = new Action(() =>
          {
            sr.enabled = true;
          });
          StartCoroutine(action.After(.3f));
        }
      }
    }
    else
    {
      // A root parent has no siblings to restore, and its parent.parent would be null.
      if (parent.root != parent)
      {
        foreach (Transform child in parent.parent)
          child.gameObject.SetActive(true);
      }
    }

    // Each key pressed this frame selects its prefab in the current mode. A key with no prefab in
    // this mode throws KeyNotFoundException, which is caught, so the current selection stays.
    foreach (var key in keys)
      try
      {
        if (Input.GetKeyDown(key))
        {
          if (drawType == DrawType.Near)
            currentPrefab = keyToNearPrefab[key];
          else if (drawType == DrawType.Far)
            currentPrefab = keyToFarPrefab[key];
          else if (drawType == DrawType.Object)
            currentPrefab = keyToObjectPrefab[key];
          else if (drawType == DrawType.Spawner)
            currentPrefab = keyToSpawnerPrefab[key];
          else
            throw new Exception(drawType.ToString());
          cursor.sprite = currentPrefab.GetComponent<SpriteRenderer>().sprite;
          // Flips the cursor when the prefab carries a MonsterSpawner, matching the flip set for
          // Spawner mode.
          cursor.flipX = currentPrefab.GetComponent<MonsterSpawner>() != null;
          for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
              if (keys[x, y] == key)
                fieldGeneratorUI.Select(x, y);
        }
      }
      catch (KeyNotFoundException) { }
  }
}
