/*
 * On Awake, gives this renderer's own material instance the configured render queue, 3001 by
 * default.
 */
using UnityEngine;

public class AlphaDepthFix : MonoBehaviour {

    public Renderer rend;
    public int renderQueueNumber = 3001;

	// Use this for initialization
	void Awake () {
        rend.material.renderQueue = renderQueueNumber;
	}
}
