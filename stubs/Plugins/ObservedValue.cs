// Stand-in for Gamelogic's ObservedValue<T> (Gamelogic.Extensions): a value that raises
// OnValueChange when it is set to a different value.
using System;
using System.Collections.Generic;

namespace Gamelogic.Extensions
{
	public class ObservedValue<T>
	{
		T _value;

		public event Action OnValueChange;

		public ObservedValue(T initialValue)
		{
			_value = initialValue;
		}

		public T Value
		{
			get { return _value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(_value, value)) return;
				_value = value;
				if (OnValueChange != null) OnValueChange();
			}
		}

		/// <summary>Sets the value without raising OnValueChange.</summary>
		public void SetSilently(T value)
		{
			_value = value;
		}
	}
}
