/*
 * Builds a key-labelled grid. FieldGeneratorUI clones one FieldGeneratorUIElement per entry of a
 * 2D KeyCode array into gridLayout, then pushes sprites and selection into the cells by [x, y].
 * Initialize must run before Select or SetSprites, because both index the elements array it
 * creates.
 */
using UnityEngine;
using UnityEngine.UI;

public class FieldGeneratorUIElement : MonoBehaviour
{
    [SerializeField]
    private Image markImage;

    [SerializeField]
    private Text keyText;

    [SerializeField]
    private Toggle toggle;

    public void Initialize(KeyCode keyCode)
    {
        keyText.text = keyCode.ToString();
    }

    public void SetSprite(Sprite sprite)
    {
        // A null sprite shows a black mark and hides the key label; any sprite shows white with
        // the label visible.
        markImage.color = !sprite ? Color.black : Color.white;
        keyText.enabled = ((bool)sprite);
        markImage.sprite = sprite;
    }

    public void Select()
    {
        toggle.isOn = true;
    }
}

public class FieldGeneratorUI : MonoBehaviour
{
    [SerializeField]
    private Transform gridLayout;

    [SerializeField]
    private FieldGeneratorUIElement elementPrefab;

    [SerializeField]
    private Toggle[] tabs;

    private FieldGeneratorUIElement[,] elements;

    public void SelectTab(int index)
    {
        tabs[index].isOn = true;
    }

    public void Initialize(KeyCode[,] keyCodes)
    {
        int w = keyCodes.GetLength(0);
        int h = keyCodes.GetLength(1);

        elements = new FieldGeneratorUIElement[w, h];
        // The prefab is switched on so its clones start active, then switched off again after the
        // loop.
        elementPrefab.gameObject.SetActive(true);

        // Rows form the outer loop, so clones are parented row by row and the layout lists them in
        // that order; the first array dimension is the width.
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                var element = Instantiate(elementPrefab);
                element.transform.SetParent(gridLayout, false);
                elements[x, y] = element;
                element.Initialize(keyCodes[x, y]);
            }
        }

        elementPrefab.gameObject.SetActive(false);
    }

    public void Select(int x, int y)
    {
        elements[x, y].Select();
    }

    public void SetSprites(Sprite[,] sprites)
    {
        // The sprite array must not exceed the grid made in Initialize, or elements[x, y] throws
        // IndexOutOfRangeException.
        for (int y = 0; y < sprites.GetLength(1); y++)
        {
            for (int x = 0; x < sprites.GetLength(0); x++)
            {
                elements[x, y].SetSprite(sprites[x, y]);
            }
        }
    }
}
