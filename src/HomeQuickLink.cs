/*
 * A quick-link menu entry. Its isNew and isSelected setters keep their backing fields and
 * GameObjects in step, and selecting swaps the idle menu for the selected one.
 */
using UnityEngine;

public class HomeQuickLink : MonoBehaviour
{
    public GameObject menuIdle;
	public GameObject menuSelected;

	public GameObject iconNew;

	public UIToggle toggle;

	public UILabel labelMenu;

	// -------------------------------
	// Properties
	// -------------------------------

	private bool _isNew;

	public bool isNew
	{
		set
		{
			_isNew = value;
			iconNew.SetActive(value);
		}

		get 
		{
			return _isNew;
		}
	}

	private bool _isSelected;

	public bool isSelected
	{
		set
		{
			_isSelected = value;

			menuIdle.SetActive(!value);
			menuSelected.SetActive(value);
		}

		get 
		{
			return _isSelected;
		}
	}

	/// <summary>
	/// Starts idle without the new icon, matching the false defaults of the backing fields.
	/// </summary>
	void Awake()
	{
		menuIdle.SetActive(true);
		menuSelected.SetActive(false);

		iconNew.SetActive(false);
	}
}
