using UnityEngine;
using System.Collections;

/// <summary>
/// Plays its sprite sheet once from the top-left frame, one frame every frameTime seconds, then
/// removes its object. audioName is played at the start unless it was cleared after Instantiate.
/// </summary>
public class SpriteAnimaterController : MonoBehaviour
{
    public float verticalFrameCount = 1;
    public float horizantalFrameCount = 1;
    public float frameTime = 0.05f;
    public string audioName;

    IEnumerator Start()
    {
        if (!string.IsNullOrEmpty(audioName))
            AudioControls.instance.PlayOneShootAudio(audioName);

        renderer.material.mainTextureOffset = new Vector2(0, 1 - 1 / horizantalFrameCount);
        for (int i = 1; i < verticalFrameCount * horizantalFrameCount; i++)
        {
            yield return new WaitForSeconds(frameTime);
            SpriteAnimaterManager.ChangeUv(verticalFrameCount, horizantalFrameCount, 1, renderer.material);
        }
        yield return new WaitForSeconds(frameTime);
        Destroy(gameObject);
    }

    public float GetAnimationLength()
    {
        return verticalFrameCount * horizantalFrameCount * frameTime;
    }
}
