/*
 * Each time the object is enabled, points the assigned canvas at the UI manager's camera.
 */
using UnityEngine;

public class MappingUICamera : MonoBehaviour
{
    public Canvas canvas;

    private void OnEnable()
    {
        canvas.worldCamera = UIManager.Instance.UiCamera; 
    }

    void Update()
    {

    }
}
