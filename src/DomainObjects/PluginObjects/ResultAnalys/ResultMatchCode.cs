/*
 * Groups the match-code result analysis: the MatchCodeData settings plus the match and no-match
 * events held in parameter collections. It watches the acquisition parameter of MatchCodeData. On
 * each change it raises MatchCodeAcquisitionChanged and sets EventReferencesVisibilityState to
 * Enabled when the value is 1, or Not_visible otherwise. The same state is also computed at
 * construction and after parsing.
 */
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.PluginObjects.Events;
using DomainObjects.PluginObjects.OutputDataformat;
using System.Linq;
using System.Xml.Schema;
using System;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class ResultMatchCode : EventContainerBase, IResultMatchCodeDataType
	{
        #region Constructors

		/// <summary>
		/// MatchCodeData must be a MatchCodeData holding a 'matchcodeacquisition' Param&lt;int&gt;
		/// once the base constructor returns; otherwise the cast chain yields null and hooking the
		/// handler throws.
		/// </summary>
		public ResultMatchCode(string name, IExtendedXmlDocument doc, XmlSchema schema)
			: base(name, doc, schema)
		{
            // Define the visibility state of the event references depending on the MatchCodeAcquisition.
            (((this.MatchCodeData as MatchCodeData)["matchcodeacquisition"] as Param<int>)).ValueChanged += ResultMatchCode_ValueChanged;
            ManageEventReferencesVisibilityState();
		}

        #endregion

        #region Events
        /// <summary>
        /// Raised with this object as sender and null arguments, before visibility is recomputed.
        /// </summary>
        internal event EventHandler MatchCodeAcquisitionChanged;

        void ResultMatchCode_ValueChanged(object sender, EventArgs e)
        {
            if ( MatchCodeAcquisitionChanged != null )
                MatchCodeAcquisitionChanged( this,null );
            ManageEventReferencesVisibilityState();
        }

        void ManageEventReferencesVisibilityState()
        {
            // For example, a value of 1 gives Enabled, while 0 or 2 gives Not_visible.
            EventReferencesVisibilityState = ((MatchCodeData as MatchCodeData)["matchcodeacquisition"] as IParam<int>).Value == 1 ? VisibilityState.Enabled : VisibilityState.Not_visible;
        }

        #endregion

        #region Properties

        private VisibilityState _eventReferencesVisibilityState;

        public VisibilityState EventReferencesVisibilityState
        {
            get { return _eventReferencesVisibilityState; }
            set 
            { 
                _eventReferencesVisibilityState = value;
                RaisePropertyChanged( "EventReferencesVisibilityState" );
            }
        }

        public IMatchCodeDataType MatchCodeData
        {
            get { return (IMatchCodeDataType)_params["matchcodedata"]; }
            set { 
                _params["matchcodedata"] = value; 
                // Raises the name of this property, so bindings on
                // MatchCodeData are notified by this setter.
                RaisePropertyChanged("MatchCodeData");
            }
        }

		public ISerializableObservableCollection<IMatchCodeEvtType> MatchCodeEvt
		{
			get { return (SerializableObservableCollection<IMatchCodeEvtType>)_params["matchcodeevent"]; }
		}

        public ISerializableObservableCollection<INoMatchCodeEvtType> NoMatchCodeEvt
		{
			get { return (SerializableObservableCollection<INoMatchCodeEvtType>)_params["nomatchcodeevent"]; }
		}

        #endregion

        #region Interface model overrides

        /// <summary>
        /// Returns the first no-match event, or null when none exists.
        /// </summary>
        public override IResultCollectionEvent GetFailureEvent()
        {
            return NoMatchCodeEvt.FirstOrDefault();
        }

        /// <summary>
        /// Returns the first match event, or null when none exists.
        /// </summary>
        public override IResultCollectionEvent GetSuccessEvent()
        {
            return MatchCodeEvt.FirstOrDefault();
        }
        #endregion

        #region Serialization

        protected override string GetXsdTypeName() { return "resultMatchCodeDataType"; }
        protected override string GetElementName() { return "resultmatchcode"; }
        #endregion

        #region Post parsing

        /// <summary>
        /// Recomputed so the visibility follows the acquisition value read during parsing.
        /// </summary>
        protected override void PostParse()
        {
            ManageEventReferencesVisibilityState();
        }

        #endregion
	}
}
