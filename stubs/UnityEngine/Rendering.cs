// Stand-in for Unity's engine: renderers, materials, cameras and other drawing values (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine;

public class Shader : Object
{
    public static Shader Find(string name) => new Shader { name = name };
}

public class Texture : Object { }

public class Texture2D : Texture
{
    public Texture2D(int width, int height) { }
}

public class Material : Object
{
    readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
    internal Renderer owner;   // the renderer this copy was made for by Renderer.material

    public Texture mainTexture;
    public int renderQueue = 2000;

    public Material(Shader shader) { }

    public Material(Material source)
    {
        name = source.name;
        colors = new Dictionary<string, Color>(source.colors);
        mainTexture = source.mainTexture;
        renderQueue = source.renderQueue;
    }

    public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

    // An unset colour reads as (0, 0, 0, 0).
    public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.clear;
    public void SetColor(string property, Color value) => colors[property] = value;
}

public class Renderer : Component
{
    public Material sharedMaterial;

    // The first read makes this renderer its own copy of the shared material.
    public Material material
    {
        get
        {
            if (sharedMaterial != null && sharedMaterial.owner != this)
                sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)", owner = this };
            return sharedMaterial;
        }
        set => sharedMaterial = value;
    }
}

public class MeshRenderer : Renderer { }

public class ParticleSystemRenderer : Renderer { }

public class TextMesh : Component
{
    public string text = "";
}

public class ParticleSystem : Component
{
    public void Play() { }
}

public class Animator : Behaviour
{
    public void SetBool(string name, bool value) { }
}

public enum RenderMode { ScreenSpaceOverlay }

public class Canvas : Behaviour
{
    public RenderMode renderMode;
    public Camera worldCamera;
}

// A top-down orthographic camera looking straight down -y, screen up along +z.
public class Camera : Behaviour
{
    public bool orthographic;
    public float orthographicSize = 5;

    // The first active camera tagged MainCamera.
    public static Camera main
    {
        get
        {
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy && go.CompareTag("MainCamera") && go.GetComponent<Camera>() is Camera c)
                    return c;
            return null;
        }
    }

    float UnitsPerPixel => 2 * orthographicSize / Screen.height;

    // Screen x to world x, screen y to world z, screen z is the distance below the camera.
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        Vector3 c = transform.position;
        return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y - p.z, c.z + (p.y - Screen.height / 2f) * UnitsPerPixel);
    }

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 c = transform.position;
        return new Vector3(Screen.width / 2f + (p.x - c.x) / UnitsPerPixel, Screen.height / 2f + (p.z - c.z) / UnitsPerPixel, c.y - p.y);
    }
}

public static class RectTransformUtility
{
    // With no camera: the screen point less the rect's world x, y.
    public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
    {
        localPoint = cam == null ? screenPoint - (Vector2)rect.position : (Vector2)rect.InverseTransformPoint(cam.ScreenToWorldPoint(screenPoint));
        return true;
    }
}

public class CanvasGroup : Behaviour { }
