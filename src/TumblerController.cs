/*
 * Runs a two-position slider that switches between the KPH and MPH labels, colouring the chosen
 * one white and the other grey (0 highlights MPH, 1 highlights KPH). The position is stored in
 * PlayerPrefs under "metric", and InfoTrain then refreshes the selected train's info.
 */
using UnityEngine;
using UnityEngine.UI;

public class TumblerController : MonoBehaviour {
	public Slider _slider;
	public Text _MPH;
	public Text _KPH;
	float _sliderValue;
	public InfoTrain infoTr;
	public SelectionTrain selectTr;

	void Start()
	{
		_slider.value = PlayerPrefsHelper.GetInt ("metric", 1);
        Debug.Log(_slider.value);
		_sliderValue = _slider.value;
        if (_slider.value == 0)
        {
            _KPH.color = Color.gray;
            _MPH.color = Color.white;
        }
        else
        {
            _KPH.color = Color.white;
            _MPH.color = Color.gray;
        }
	}
	
	public void Slide()
	{
		if (_sliderValue != _slider.value) {
			if (_KPH.color == Color.white) {
				_KPH.color = Color.gray;
				_MPH.color = Color.white;
			} else {
				_KPH.color = Color.white;
				_MPH.color = Color.gray;
			}
			_sliderValue = _slider.value;
		}
		PlayerPrefsHelper.SetInt ("metric", (int)_slider.value);
		infoTr.GetInfo (selectTr.currentTrain);
	}

	/// <summary>
	/// A tap toggles the slider only when its value still equals the last one Slide recorded: 0
	/// jumps to maxValue and 1 to minValue.
	/// </summary>
	public void Click()
	{
		if(_sliderValue == _slider.value)
		{
			if(_slider.value == 0)
			{
				_slider.value = _slider.maxValue;
			}
			else if(_slider.value == 1)
			{
				_slider.value = _slider.minValue;
			}
		}
		PlayerPrefsHelper.SetInt ("metric", (int)_slider.value);
	}
    public void SetDefault()
    {
        PlayerPrefsHelper.SetInt("metric", 1);
        _slider.value = PlayerPrefsHelper.GetInt("metric", 0);
        if (_slider.value == 0)
        {
            _KPH.color = Color.gray;
            _MPH.color = Color.white;
        }
        else
        {
            _KPH.color = Color.white;
            _MPH.color = Color.gray;
        }
    }
}
