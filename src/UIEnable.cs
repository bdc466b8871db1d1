/*
 * Shows or hides its GameObject from a bool property held by MenuController, inverted when reverse
 * is set, so a true value with reverse hides it. It reads the value once in Start, then follows
 * OnPropertyChanged for its key.
 */
using UnityEngine;
using GalrorixExtensions;

public class UIEnable : MonoBehaviour
{
    public UIPropertyType property;
    public bool reverse;

    private bool active = false;

    void Start()
    {
        init();
        addListener();
    }

    /// <summary>
    /// The event is static, so the handler must be removed here.
    /// </summary>
    void OnDestroy()
    {
        removeListener();
    }

    private void addListener()
    {
        MenuController.OnPropertyChanged += onPropertyChanged;
    }

    private void removeListener()
    {
        MenuController.OnPropertyChanged -= onPropertyChanged;
    }

    private void init()
    {
        object value = MenuController.GetInstance().GetProperty(property);
        active = reverse ? !(bool)value : (bool)value;
        gameObject.SetActive(active);
    }

    private void onPropertyChanged(UIPropertyType type, object val)
    {
        if (type != property)
            return;

        if (!(val is bool))
        {
            Debug.LogError("value mismatch for type: " + type + ", expecting bool");
        }

        active = reverse ? !(bool)val : (bool)val;
        gameObject.SetActive(active);
    }
}
