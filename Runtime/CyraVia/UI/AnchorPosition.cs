using System;
using UnityEngine;
using UnityEngine.UI;
using CyraVia.UI;

namespace CyraVia.UI
{
	/// <summary>
	/// Enum for all the anchor points.
	/// </summary>
	public enum AnchorPosition
	{
		/// <summary>
		/// None is 0 so an unset value means no anchor; the others run 1 to 9 row by row from
		/// top-left.
		/// </summary>
		None = 0,
		TOP_LEFT = 1, TOP_MIDDLE = 2, TOP_RIGHT = 3,
		MIDDLE_LEFT = 4, MIDDLE_CENTER = 5, MIDDLE_RIGHT = 6,
		BOTTOM_LEFT = 7, BOTTOM_CENTER = 8, BOTTOM_RIGHT = 9
	}
}
