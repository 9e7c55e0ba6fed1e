/*
 * Wraps a value and raises OnValuesUpdate on every assignment, even when the new value equals the
 * old one. The implicit conversion lets the wrapper be read as a plain T.
 */
using System;
using UnityEngine;

public class ObservableValue<T>
{
    public ObservableValue(T value)
    {
        _val = value;
    }

    public event Action OnValuesUpdate;

	public T Value
	{
		get
		{
			return _val;
		}
		set 
		{
			_val = value;
			if(OnValuesUpdate != null)
				OnValuesUpdate();
		}
	}
	
	[SerializeField]
	private T _val;
	
	public static implicit operator T(ObservableValue<T> ov)
	{
	    return ov.Value;
	}
}
