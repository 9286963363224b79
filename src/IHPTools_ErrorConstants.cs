/*
 * Holds a shared two-character code string marking events that are not errors.
 */
using System.Windows.Forms;


namespace Com.HP.App.HPTools
{
	public struct IHPTools_ErrorConstants
	{
		public static readonly string Non_Error_Event = "01";
	}
}
