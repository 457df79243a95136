// Stand-in for NGUI, the title screen's widgets: a label, and a toggle that calls the handler the scene
// wired to its change whenever it gets a new value.
using System;
using UnityEngine;

public class UILabel : Component
{
	public string text;
}

public class UIToggle : Component
{
	public Action<bool> onChange;
	bool state;

	public bool value
	{
		get { return state; }
		set
		{
			if (value == state)
				return;
			state = value;
			onChange(value);
		}
	}
}
