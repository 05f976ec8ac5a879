using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns mouse strokes into ink lines under GamePlayController.Drawing. Each piece of a stroke
/// spends its length from the level's limitInk, and the stroke ends where the ink ends. On release
/// the stroke's collider takes its points and it falls.
/// </summary>
public class DrawingManager : MonoBehaviour
{
    public float inkDown;

    /// <summary>
    /// Line width for PenType 0 to 7.
    /// </summary>
    public float[] penWidth;

    /// <summary>
    /// Line colour for InkType 0 to 6.
    /// </summary>
    public Color[] inkColor;
    public Material lineMaterial;

    /// <summary>
    /// Shorter mouse moves add no point.
    /// </summary>
    public float minDistance = 0.1f;

    GameObject currentLine;
    LineRenderer lineRenderer;
    List<Vector2> points = new List<Vector2>();

    void Update()
    {
        GamePlayController.Instance.mouseDown = Input.GetMouseButton(0);
        if (ProcessInLevel.Instance == null)
        {
            return;
        }
        // A stroke starts only where no object is, so that a press on a draggable block drags it.
        if (Input.GetMouseButtonDown(0) && inkDown < ProcessInLevel.Instance.limitInk && Physics2D.OverlapPoint(MouseWorld()) == null)
        {
            StartLine(MouseWorld());
        }
        else if (Input.GetMouseButton(0) && currentLine != null)
        {
            AddPoint(MouseWorld());
        }
        if (Input.GetMouseButtonUp(0) && currentLine != null)
        {
            EndLine();
        }
    }

    Vector2 MouseWorld()
    {
        Vector3 mouse = Input.mousePosition;
        return Camera.main.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, -Camera.main.transform.position.z));
    }

    void StartLine(Vector2 start)
    {
        currentLine = new GameObject("Line");
        currentLine.transform.SetParent(GamePlayController.Instance.Drawing.transform);
        lineRenderer = currentLine.AddComponent<LineRenderer>();
        lineRenderer.material = lineMaterial;
        lineRenderer.startWidth = lineRenderer.endWidth = penWidth[PlayerPrefs.GetInt(KeySave.PenType, 0)];
        lineRenderer.startColor = lineRenderer.endColor = inkColor[PlayerPrefs.GetInt(KeySave.InkType, 0)];
        currentLine.AddComponent<EdgeCollider2D>();
        currentLine.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        points.Clear();
        points.Add(start);
        lineRenderer.positionCount = 1;
        lineRenderer.SetPosition(0, start);
    }

    void AddPoint(Vector2 point)
    {
        Vector2 last = points[points.Count - 1];
        float length = Vector2.Distance(last, point);
        if (length < minDistance)
        {
            return;
        }
        float inkLeft = ProcessInLevel.Instance.limitInk - inkDown;
        if (length > inkLeft)
        {
            point = last + (point - last) * (inkLeft / length);
            length = inkLeft;
        }
        points.Add(point);
        inkDown += length;
        lineRenderer.positionCount = points.Count;
        lineRenderer.SetPosition(points.Count - 1, point);
        UIController.Instance.CaculatingInk(inkDown, ProcessInLevel.Instance.limitInk);
        if (inkDown >= ProcessInLevel.Instance.limitInk)
        {
            EndLine();
        }
    }

    void EndLine()
    {
        currentLine.GetComponent<EdgeCollider2D>().points = points.ToArray();
        currentLine.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        currentLine = null;
    }

    /// <summary>
    /// Lets the player draw again, with no stroke left in progress.
    /// </summary>
    public void CanDraw()
    {
        currentLine = null;
        points.Clear();
    }
}
