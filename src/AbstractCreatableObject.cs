/*
 * Base behaviour for placed scene objects: it carries a score, a game identifier and an object
 * group, all exposed through read-only properties, and offers helpers that subclasses call.
 * AlignPosition either drops the object onto the highest ground-tagged surface straight below it,
 * optionally tilting it to that surface's normal, or resets its local position, and EditorAlign
 * runs the same step publicly. Scaling plays a pop-in tween from a tenth of full size. SetDirty
 * raises the IsDirty flag, and GetOnGUIPos shows the score at the object's position through the
 * tooltip helper when one exists.
 */
using System;
using UnityEngine;

public class AbstractCreatableObject : MonoBehaviour
{
    private const string _groundTag = "Ground";

    /// <summary>
    /// When true, AlignPosition raycasts down to the ground. When false, it may instead reset the
    /// local position, depending on DontModPosition.
    /// </summary>
    [SerializeField] private bool AlignToTerrain;
    /// <summary>
    /// Only used together with AlignToTerrain: the object's up axis is set to the normal of the
    /// chosen ground hit.
    /// </summary>
    [SerializeField] private bool UseNormals;
    /// <summary>
    /// Only read when AlignToTerrain is false; true leaves the position untouched.
    /// </summary>
    [SerializeField] private bool DontModPosition;

    /// <summary>
    /// Added to the height of the chosen ground hit, so the object sits this far above the surface,
    /// or below it when negative.
    /// </summary>
    [SerializeField] private float _correctionValue;

    [SerializeField] private int _score;
    [SerializeField] private string _gameName;

    [SerializeField] private ObjectGroup _mytype;

    /// <summary>
    /// The start scale for the pop-in tween.
    /// </summary>
    private readonly Vector3 _initScale = new Vector3(0.1f, 0.1f, 0.1f);

    #region Properties

    public int Score
    {
        get { return _score; }
    }

    public string GameID
    {
        get { return _gameName; }
    }

    public ObjectGroup ObjectType
    {
        get { return _mytype; }
    }

    public bool IsDirty { get; private set; }

    #endregion

    #region Protected methods

    protected void AlignPosition()
    {
        if (AlignToTerrain)
        {
            // Casts an unbounded ray straight down from the current position and collects every
            // hit, not only the nearest, so the loop can choose among ground colliders.
            var hits = Physics.RaycastAll(
                    transform.position,
                    new Vector3(0, -1, 0)
            );

            if (hits != null)
            {
                var point = Vector3.zero;
                var normal = Vector3.zero;

                // Keeps the highest ground-tagged hit, with Vector3.zero meaning nothing has been
                // found yet. For example, ground hits at y 5 and y 12 leave the point at y 12.
                foreach (var h in hits)
                {
                    if (h.collider.CompareTag(_groundTag))
                    {
                        if (point == Vector3.zero)
                        {
                            point = h.point;
                            normal = h.normal;
                        }

                        if (h.point.y > point.y && point != Vector3.zero)
                        {
                            point = h.point;
                            normal = h.normal;
                        }
                    }
                }

                // Moves only when a ground hit was chosen; otherwise the object stays where it is.
                if (point != Vector3.zero)
                {
                    transform.position = new Vector3(point.x, point.y + _correctionValue, point.z);
                    if (UseNormals)
                    {
                        transform.up = normal;
                    }
                }
            }
        }
        else
        {
            if (!DontModPosition)
            {
                // Snaps the object onto its parent's origin.
                transform.localPosition = Vector3.zero;
            }
        }
    }

    #endregion

    #region Public methods

    public virtual void EnableCode()
    {
    }

    protected void Scaling()
    {
        // Each object gets its own random duration between 0.3 and 1 second, so objects spawned
        // together do not pop in in unison.
        LeanTween.scale(gameObject, Vector3.one, UnityEngine.Random.Range(0.3f, 1f)).setFrom(_initScale).setEase(LeanTweenType.easeInQuad);
    }

    protected void SetDirty()
    {
        // Only this class can write IsDirty, and it only ever sets it to true.
        IsDirty = true;
    }

    protected void GetOnGUIPos()
    {
        if (TooltipHelper.instance != null)
        {
            TooltipHelper.instance.ShowScore(_score, transform.position);
        }
    }

    #endregion

    public void EditorAlign()
    {
        AlignPosition();
    }
}
