/*
 * Bundles singleton helpers: an invisible full-screen layer under the Canvas, the turning
 * direction and signed angle of a move around a centre, a screen-space hit test for a collider or
 * Image, and retexturing of a Spine slot. getRealAngel takes its sign from judgeClockWise.
 * CreateAttachmentByTexture wraps the texture in an atlas region built by CreateRegion before it
 * swaps the slot's attachment.
 */
using Spine;
using UnityEngine;
using UnityEngine.UI;

class GameHelper : SingleTon<GameHelper> {
    public enum Angles {
        Angle180,
        Angle360
    }

    public enum AttributeDirection {
        PointX,
        PointY,
    }

    /// <summary>
    /// Held from addInterceptLayer until removeInterceptLayer runs; it is left unchanged when no
    /// object named Canvas is found.
    /// </summary>
    private GameObject interceptLayer = null;
    public void addInterceptLayer() {
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas) {
            interceptLayer = new GameObject();
            // The zero-alpha Image draws nothing but stays a UI raycast target, and the collider
            // gives 2D physics the same 768 by 1136 area, centred on the Canvas.
            Image image = interceptLayer.AddComponent<Image>();
            BoxCollider2D boxCollider = interceptLayer.AddComponent<BoxCollider2D>();
            boxCollider.size = new Vector2(768, 1136);
            image.color = new Color(0, 0, 0, 0);
            image.rectTransform.sizeDelta = new Vector2(768, 1136);
            interceptLayer.transform.SetParent(canvas.transform);
            interceptLayer.transform.localScale = Vector3.one;
            interceptLayer.transform.localPosition = Vector3.zero;
        }
    }

    public void removeInterceptLayer() {
        GameObject.Destroy(interceptLayer);
        interceptLayer = null;
    }


    /**
     * 判断旋转方向
     * */
    public bool judgeClockWise(Vector2 begin, Vector2 end, Vector2 center) {
        // Each angle is the arc cosine of the unit vector's x, 0 to 180 degrees, negated unless
        // the point lies below the centre, so it grows clockwise on a y-up screen. Example around
        // the origin: begin (1,0) gives 0, end (0,-1) gives 90, the change is 90, so the result is
        // true.
        Vector2 beginVec = (begin - center).normalized;
        Vector2 endVec = (end - center).normalized;
        float beginCos = Vector2.Dot(Vector2.right, beginVec);
        float endCos = Vector2.Dot(Vector2.right, endVec);
        float beginAngle = begin.y < center.y ? Mathf.Acos(beginCos) * Mathf.Rad2Deg : -Mathf.Acos(beginCos) * Mathf.Rad2Deg;
        float endAngle = end.y < center.y ? Mathf.Acos(endCos) * Mathf.Rad2Deg : -Mathf.Acos(endCos) * Mathf.Rad2Deg;
        // The change is taken the short way round, so a move across the negative x axis keeps
        // its direction. No change counts as clockwise.
        float change = Mathf.DeltaAngle(beginAngle, endAngle);
        if (change == 0) {
            return true;
        } else {
            return change > 0 ? true : false;
        }
    }


    /**
     * 获得旋转角度
     * */
    public float getRealAngel(Vector2 begin, Vector2 end, Vector2 center, Angles angles = Angles.Angle360) {
        // The angle between the two points as seen from the centre. Vector2.Angle is unsigned,
        // 0..180; with Angle360 the clockwise sign turns it negative, for example 30 becomes -30.
        float angle = Vector2.Angle(begin - center, end - center);
        // Under Angle180 the unsigned angle is returned unchanged; under Angle360
        // counter-clockwise moves stay positive.
        if (angles == Angles.Angle360 && judgeClockWise(begin, end, center)) {
            angle = -angle;
        }
        return angle;
    }


    /**
     * 判断点击点是否在对象里
     * */
    public bool isPointInRect(Vector2 point, Object go, bool isCollider = true) {
        // Null or destroyed objects give false. go must be a Collider2D when isCollider is true
        // and an Image otherwise, or the cast throws.
        if (!go) {
            return false;
        }
        Vector3 size = Vector3.zero;
        Vector3 position = Vector3.zero;
        float scale = 1f;
        if (isCollider) {
            Collider2D collider = (Collider2D)go;
            // World bounds already hold the object's scale; only world units become pixels.
            scale = 100;
            size = collider.bounds.size;
            position = Camera.main.WorldToScreenPoint(collider.transform.position);
        } else {
            Image image = (Image)go;
            // An Image's size is in canvas units, so it is multiplied by its world scale on x,
            // which is used for both axes, and then by the same factor of 100.
            scale = 100 * image.transform.lossyScale.x;
            size = image.rectTransform.sizeDelta;
            position = Camera.main.WorldToScreenPoint(image.transform.position);
        }

        // The box is centred on the transform's screen position. Example: a collider 2 by 1 at
        // screen (400, 300) gives left 300, right 500, bottom 250, top 350. The tests are strict,
        // so a point on an edge counts as outside.
        float left = position.x - size.x * 0.5f * scale;
        float right = position.x + size.x * 0.5f * scale;
        float bottom = position.y - size.y * 0.5f * scale;
        float top = position.y + size.y * 0.5f * scale;

        if (point.x < right && point.x > left && point.y < top && point.y > bottom) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Returns null and leaves the slot unchanged for a null slot or texture, or for an attachment
    /// that is neither a mesh nor a region. Otherwise the caller gets the new material.
    /// </summary>
    public Material CreateAttachmentByTexture(Slot slot, Texture2D texture) {
        if (slot == null) return null;
        if (texture == null) return null;
        Material material = null;
        if (slot.Attachment is MeshAttachment) {
            MeshAttachment ma = slot.Attachment as MeshAttachment;
            if (ma == null) return null;
            MeshAttachment newAtt = new MeshAttachment(ma.Name);
            newAtt.RendererObject = CreateRegion(texture);
            newAtt.Path = ma.Path;
            newAtt.Bones = ma.Bones;
            newAtt.Edges = ma.Edges;
            newAtt.Triangles = ma.triangles;
            newAtt.Vertices = ma.Vertices;
            newAtt.WorldVerticesLength = ma.WorldVerticesLength;
            newAtt.HullLength = ma.HullLength;
            // The region is the whole texture, unrotated, with V running from 1 down to 0, so
            // UpdateUVs maps the copied RegionUVs onto the full image.
            newAtt.RegionRotate = false;
            newAtt.RegionU = 0f;
            newAtt.RegionV = 1f;
            newAtt.RegionU2 = 1f;
            newAtt.RegionV2 = 0f;
            newAtt.RegionUVs = ma.RegionUVs;

            newAtt.UpdateUVs();

            material = new Material(Shader.Find("Sprites/Default"));
            material.mainTexture = texture;
            (newAtt.RendererObject as AtlasRegion).page.rendererObject = material;

            slot.Attachment = newAtt;
        } else if (slot.Attachment is RegionAttachment) {
            RegionAttachment ra = slot.Attachment as RegionAttachment;
            if (ra == null) return null;
            RegionAttachment newAtt = new RegionAttachment(ra.Name);
            newAtt.RendererObject = CreateRegion(texture);
            newAtt.Width = ra.Width;
            newAtt.Height = ra.Height;
            newAtt.offset = ra.offset;
            newAtt.Path = ra.Path;
            newAtt.X = ra.X;
            newAtt.y = ra.Y;
            newAtt.Rotation = ra.Rotation;
            newAtt.ScaleX = ra.ScaleX;
            newAtt.ScaleY = ra.ScaleY;

            // Gives the same full-texture, V-flipped mapping as the mesh branch, set in one call.
            newAtt.SetUVs(0f, 1f, 1f, 0f, false);

            material = new Material(Shader.Find("Sprites/Default"));
            material.mainTexture = texture;
            (newAtt.RendererObject as AtlasRegion).page.rendererObject = material;

            slot.Attachment = newAtt;
        }
        return material;
    }

    /// <summary>
    /// Describes the whole texture as one unrotated region on its own page, with clamped wrapping.
    /// The page's renderer object is left for the caller to fill.
    /// </summary>
    private AtlasRegion CreateRegion(Texture2D texture) {
        AtlasRegion region = new AtlasRegion();
        region.width = texture.width;
        region.height = texture.height;
        region.originalWidth = texture.width;
        region.originalHeight = texture.height;
        region.rotate = false;
        region.page = new AtlasPage();
        region.page.name = texture.name;
        region.page.width = texture.width;
        region.page.height = texture.height;
        region.page.uWrap = TextureWrap.ClampToEdge;
        region.page.vWrap = TextureWrap.ClampToEdge;

        return region;
    }
}
