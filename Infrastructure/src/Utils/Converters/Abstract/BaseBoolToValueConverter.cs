/*
 * Maps a bool to one of two configurable values and back. ConvertBack compares with the default
 * equality comparer and returns true only for a value equal to TrueValue; FalseValue and any
 * unknown value both give false.
 */
using System.Collections.Generic;

namespace Infrastructure.Utils.Converters.Abstract
{
    public abstract class BaseBoolToValueConverter<TValue> : BaseConverter<bool, TValue>
    {
	    private static readonly EqualityComparer<TValue> ValueComparer = EqualityComparer<TValue>.Default;

		public BaseBoolToValueConverter()
		{

		}

		public BaseBoolToValueConverter (TValue trueValue, TValue falseValue)
		{
			TrueValue = trueValue;
			FalseValue = falseValue;
		}

		public TValue TrueValue { get; set; }

		public TValue FalseValue { get; set; }

		public override TValue Convert (bool value)
		{
			return !value ? FalseValue : TrueValue;
		}

		public override bool ConvertBack (TValue value)
		{
			// TrueValue is checked first, so if TrueValue and FalseValue are equal, ConvertBack
			// returns true.
			if (ValueComparer.Equals(value, TrueValue))
				return true;
			if (ValueComparer.Equals(value, FalseValue))
				return false;
			return false;
		}
	}
}
