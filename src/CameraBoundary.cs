/*
 * Turns a trigger box into camera limits for ProCamera2D. When an object tagged "Champion" enters
 * the BoxCollider2D, the edges of the box's world bounds are copied into the numeric-boundaries
 * component on the same object, and that component is switched on. When the object leaves, it is
 * switched off again. The isEnabled flag makes Enable and Disable idempotent, so repeated trigger
 * callbacks change nothing.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Sirenix.OdinInspector;
using UnityEngine;
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(ProCamera2DNumericBoundaries))]

public class CameraBoundary : MonoBehaviour
{
    /// <summary>
    /// When set, the first Enable turns the collider off, so the box cannot trigger another entry
    /// afterwards.
    /// </summary>
    [SerializeField] private bool useOnce;
    [SerializeField] private ProCamera2DNumericBoundaries boundary;
    [Header("Option")]
    [SerializeField] private bool useLeft;
    [SerializeField] private bool useRight;
    [SerializeField] private bool useTop;
    [SerializeField] private bool useBottom;

    private BoxCollider2D box;
    private bool isEnabled;

    private void Start()
    {
        boundary = GetComponent<ProCamera2DNumericBoundaries>();
        box = GetComponent<BoxCollider2D>();
        box.isTrigger = true;
        
        Disable();
    }

    /// <summary>
    /// Editor setup runs when the component is added or reset. The boundary starts off until a
    /// champion enters, and numeric limits are switched on. Without a ProCamera2D instance it logs
    /// an error and stops before touching the collider.
    /// </summary>
    private void Reset()
    {
        boundary = GetComponent<ProCamera2DNumericBoundaries>();

        if (ProCamera2D.Instance == null)
        {
            Debug.LogError("ProCamera 설치하삼");
            return;
        }

        boundary.enabled = false;

        boundary.UseNumericBoundaries = true;

        box = GetComponent<BoxCollider2D>();
        box.isTrigger = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Champion")
            return;

        Enable();
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag != "Champion")
            return;

        Disable();
    }

    public void Enable()
    {
        if (isEnabled)
            return;

        isEnabled = true;

        // Bounds are read at each Enable, so a box moved or resized since the last entry still
        // gives current limits.
        UpdateBoundary();

        if (useOnce)
            box.enabled = false;

        boundary.enabled = true;
    }

    public void Disable()
    {
        if (!isEnabled)
            return;

        isEnabled = false;

        boundary.enabled = false;
    }

    /// <summary>
    /// The use flags choose which edges are active. For example, a box centred at (10, 0) with size
    /// 4×2 gives Left 8, Right 12, Top 1 and Bottom -1.
    /// </summary>
    [Button]
    private void UpdateBoundary()
    {
        boundary.UseLeftBoundary = useLeft;
        boundary.UseRightBoundary =  useRight;
        boundary.UseTopBoundary = useTop;
        boundary.UseBottomBoundary = useBottom;
        
        boundary.LeftBoundary = box.bounds.min.x;
        boundary.RightBoundary = box.bounds.max.x;
        boundary.TopBoundary = box.bounds.max.y;
        boundary.BottomBoundary = box.bounds.min.y;
    }
}
