using UnityEngine;
using UnityEngine.UI;

public class VolumeSliderScript : MonoBehaviour
{
    [SerializeField] private string volumeMessage;

    private Slider slider;

    /// <summary>
    /// Needs a Slider on the same object. The volume message name is also the PlayerPrefs key of
    /// the saved volume, so the slider opens at it.
    /// </summary>
    void Start()
    {
        slider = GetComponent<Slider>();
        slider.value = PlayerPrefs.GetFloat(volumeMessage);
        slider.onValueChanged.AddListener(OnValueChanged);
    }

    void OnValueChanged(float value)
    {
        Messenger<float>.Broadcast(volumeMessage, value);
    }
}
