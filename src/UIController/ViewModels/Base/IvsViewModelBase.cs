/*
 * Base view model that lets a derived view model raise popup requests through an event that a
 * popup manager can subscribe to.
 */
using System;
using System.Collections.Generic;
namespace UIController.ViewModels.Base
{
	#region Strongly typed notification receivers
	public abstract class IvsViewModelBase: GalaSoft.MvvmLight.ViewModelBase
		,Common.PopupManager.IPopupManagerClient
	{
		#region implementazione IPopupManagerClient
		/// <summary>
		/// By default no popup IDs are mapped. Derived view models override this to supply their
		/// own mapping.
		/// </summary>
		public virtual IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
		{
			return new Dictionary<string, string>();
		}
		public event EventHandler<Common.PopupManager.PopupManagerClientPopupEventArgs> PopupEvent;
		protected void ShowPopupMessage(Common.PopupManager.PopupManagerClientPopupEventArgs e)
		{
			// With no subscriber attached, the popup request is silently dropped.
			if (PopupEvent != null)
				PopupEvent(this, e);
		}
		protected void ShowPopupMessage(string transalteId, Common.Enums.PopupInformationLevels level = Common.Enums.PopupInformationLevels.Error) 
		{
			ShowPopupMessage(new Common.PopupManager.PopupManagerClientPopupEventArgs() {InformationId = transalteId, InformationLevel = level});
		}
		#endregion
	}
	#endregion
}
