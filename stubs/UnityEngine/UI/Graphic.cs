// Stand-in for UnityEngine.UI.Graphic, Image, RawImage and Text (Unity UI, not
// available here). Nothing is drawn: a graphic's mesh is one quad over its rect, rebuilt at once
// by SetVerticesDirty and passed through the object's mesh modifiers in component order.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        internal static readonly List<Graphic> s_Graphics = new List<Graphic>();
        static Material s_DefaultMaterial;

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        // Stand-in only: the vertices of the mesh last built, after the mesh modifiers, for tests.
        public List<UIVertex> builtMesh { get; } = new List<UIVertex>();

        public Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value)
                    return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : s_DefaultMaterial ??= new Material { name = "Default UI Material" }; }
            set { m_Material = value; }
        }

        public bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        protected override void Awake()
        {
            if (!(transform is RectTransform))
                gameObject.AddComponent<RectTransform>();
        }

        protected override void OnEnable()
        {
            s_Graphics.Add(this);
            SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            s_Graphics.Remove(this);
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive())
                return;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (IMeshModifier modifier in GetComponents<IMeshModifier>())
                modifier.ModifyMesh(vh);
            builtMesh.Clear();
            builtMesh.AddRange(vh.m_Verts);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0, 0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1, 1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        // Whether a screen point is inside the rect placed at the world position, scaled by
        // lossyScale; rotation is ignored.
        internal bool Contains(Vector2 point)
        {
            RectTransform rt = rectTransform;
            Rect r = rt.rect;
            Vector3 p = rt.position, s = rt.lossyScale;
            float x0 = p.x + r.xMin * s.x, x1 = p.x + r.xMax * s.x;
            float y0 = p.y + r.yMin * s.y, y1 = p.y + r.yMax * s.y;
            return point.x >= Mathf.Min(x0, x1) && point.x <= Mathf.Max(x0, x1) && point.y >= Mathf.Min(y0, y1) && point.y <= Mathf.Max(y0, y1);
        }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                m_Sprite = value;
                SetVerticesDirty();
            }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            // The setter clamps but does not call SetVerticesDirty, so builtMesh keeps the
            // previous mesh after fillAmount changes; Unity's Image marks its vertices dirty when
            // the fill amount changes.
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Sizes the rect to the sprite's pixel size (100 pixels per unit on both sides).
        public void SetNativeSize()
        {
            if (m_Sprite == null)
                return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = m_Sprite.rect.size;
            SetVerticesDirty();
        }
    }

    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                SetVerticesDirty();
            }
        }
    }
}
