using UnityEngine;

/// <summary>
/// One panel of the skin carousel, showing its ball and the ball's mirror.
/// </summary>
public class BallPanel : MonoBehaviour
{
    public RectTransform rectTransform;
    public MeshRenderer renderer;
    public MeshRenderer mirrorRenderer;

    BallManager.BallSkin skin;

    public void Activate(BallManager.BallSkin skin)
    {
        this.skin = skin;
        skin.panel = this;
    }

    public void OnSelect()
    {
        AudioController.Play("ballSelect");
    }

    public void OnUnlock()
    {
        renderer.material = skin.material;
        mirrorRenderer.material = skin.material;
    }
}
