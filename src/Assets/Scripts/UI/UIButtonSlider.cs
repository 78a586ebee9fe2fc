using UnityEngine;

public class UIButtonSlider : UIElement
{
    public int maxValue;
    public int startValue;

    EventListener[] steps;
    int tappedValue = -1; // no step tapped yet: the start value

    // read as a property, so the owner may set startValue in its Start whatever the order of the Start calls
    public int currentSliderValue
    {
        get { return tappedValue < 0 ? startValue : tappedValue; }
    }

    protected void Start()
    {
        // the steps are child buttons whose userData.intData is their value
        steps = GetComponentsInChildren<EventListener>(true);
        foreach (EventListener step in steps)
        {
            step.target = gameObject;
            step.callback = "OnStepClicked";
        }
    }

    void OnStepClicked(EventInfo _info)
    {
        tappedValue = Mathf.Clamp(_info.userData.intData, 0, maxValue);
    }

    protected override void Update()
    {
        base.Update();
        foreach (EventListener step in steps)
        {
            UIButton button = step.GetComponent<UIButton>();
            if (button != null)
            {
                button.SetSelected(step.userData.intData == currentSliderValue);
            }
        }
    }
}
