/*
 * Holds an item number for a delete control and copies it, as a string, into txtDelValue's
 * CommandParameter each time it is set, so the command always receives the current number.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace GALRAVIO.Views
{
	/// <summary>
	/// Interaction logic for ConcnEntryDelete.xaml
	/// </summary>
	public partial class ConcnEntryDelete : UserControl
	{
		int mItemNum;

		public ConcnEntryDelete()
		{
			this.InitializeComponent();
			ItemNum = 0;
			txtDelValue.CommandParameter = ItemNum.ToString();
		}

		public int ItemNum
		{
			get { return mItemNum; }
			set
			{
				mItemNum = value;
				txtDelValue.CommandParameter = mItemNum.ToString();
			}
		}

	}
}
