using UnityEngine;

/// <summary>
/// Draws a closed LineRenderer outline around the PolygonCollider2D or BoxCollider2D on
/// myGameObject, using fixed world positions computed once in Start.
/// </summary>
public class LineBorder : MonoBehaviour
{
    public GameObject myGameObject;
    PolygonCollider2D pCollider;
    BoxCollider2D bCollider;
    public Material Border;

    public Color StartColor = new Color32(93, 70, 163, 255);
    public Color EndColor = new Color32(93, 70, 163, 255);
    // Start is called before the first frame update
    protected void Start()
    {
        // The outline is only drawn when the first Collider2D found is a polygon or a box. Any
        // other collider type gets no outline.
        if (myGameObject.GetComponent<Collider2D>() is PolygonCollider2D)
        {
            pCollider = myGameObject.GetComponent<PolygonCollider2D>();
            highlightAroundCollider(pCollider, StartColor, EndColor, 0.06f);
        }
        else if (myGameObject.GetComponent<Collider2D>() is BoxCollider2D)
        {
            bCollider = myGameObject.GetComponent<BoxCollider2D>();
            highlightAroundCollider(bCollider, StartColor, EndColor, 0.06f);
        }      
    }

    void highlightAroundCollider(Component cpType, Color beginColor, Color endColor, float highlightSize)
    {
        // This looks for a LineRenderer on this object, but a new one is added to the collider's
        // object, so the two differ when myGameObject is not this object.
        LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
        if (lineRenderer == null)
        {
            lineRenderer = cpType.gameObject.AddComponent<LineRenderer>();
            lineRenderer.numCapVertices = 90;
            lineRenderer.widthMultiplier = 0.4f;
        }
        lineRenderer.material = Border;
        float colZ = 0f;
        if (cpType is PolygonCollider2D)
        {
            Vector2[] allPoints = (cpType as PolygonCollider2D).points;
            //set the colour and size values for the highlight
            lineRenderer.startColor = beginColor;
            lineRenderer.endColor = endColor;
            lineRenderer.startWidth = highlightSize;
            lineRenderer.endWidth = highlightSize;
            //Move all the points to world space
            for (int i = 0; i < allPoints.Length; i++)
            {
                // Points are baked into world space once, so the outline will not follow the
                // object if it moves or scales later.
                allPoints[i] = cpType.transform.TransformPoint(allPoints[i]);
            }
            //The position count needs to be 1 larger than the number of points to make it match up
            lineRenderer.positionCount = allPoints.Length + 1;
            //Set the points of the linerenderer
            for (int i = 0; i < allPoints.Length; i++)
            {
                Vector3 linePosition = allPoints[i];
                linePosition.z = colZ;
                lineRenderer.SetPosition(i, linePosition);
                if (i == allPoints.Length - 1)
                {
                    linePosition = allPoints[0];
                    linePosition.z = colZ;
                    lineRenderer.SetPosition(allPoints.Length, linePosition);
                }
            }

        }
        else if (cpType is BoxCollider2D)
        {
            BoxCollider2D col = cpType as BoxCollider2D;
            Vector2 s = col.size;
            Vector2 o = col.offset;

            float yTop = o.y + s.y / 2;
            float yBot = o.y - s.y / 2;

            float xLef = o.x - s.x / 2;
            float xRig = o.x + s.x / 2;

            Vector2 topLef = new Vector2(xLef, yTop);
            Vector2 topRig = new Vector2(xRig, yTop);
            Vector2 botLef = new Vector2(xLef, yBot);
            Vector2 botRig = new Vector2(xRig, yBot);

            // With the closing point the outline runs left-top, right-top, right-bottom,
            // left-bottom, back to left-top.
            Vector2[] allPoints = new Vector2[] { topLef, topRig, botRig, botLef };

            //set the colour and size values for the highlight
            lineRenderer.startColor = beginColor;
            lineRenderer.endColor = endColor;
            lineRenderer.startWidth = highlightSize;
            lineRenderer.endWidth = highlightSize;
            //Move all the points to world space
            for (int i = 0; i < allPoints.Length; i++)
            {
                allPoints[i] = cpType.transform.TransformPoint(allPoints[i]);
            }

            //The position count needs to be 1 larger than the number of points to make it match up
            lineRenderer.positionCount = allPoints.Length + 1;
            //Set the points of the linerenderer
            for (int i = 0; i < allPoints.Length; i++)
            {
                Vector3 linePosition = allPoints[i];
                linePosition.z = colZ;
                lineRenderer.SetPosition(i, linePosition);
                if (i == allPoints.Length - 1)
                {
                    linePosition = allPoints[0];
                    linePosition.z = colZ;
                    lineRenderer.SetPosition(allPoints.Length, linePosition);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
     
    }
}
