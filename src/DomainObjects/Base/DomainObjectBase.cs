/*
 * Gives schema-driven domain objects a dictionary of named child values (params, nested objects
 * and lists), built from an XML schema by the constructor, which then loads default values and
 * subscribes to each child's changes. Child value changes and nested objects' notifications are
 * relayed upward through ParamChangedEvent and ObjectChangedEvent, gated by the
 * IsEnabledParamChangedNotification flag. Parse and Serialize move the dictionary to and from
 * XmlElements, dispatching on each value's runtime type and turning notifications off while they
 * work. Clone and CopyItem make a deep copy by serializing into a scratch document and parsing
 * into a fresh instance. ParamId values come from the static MaxParamId counter that all instances
 * share, unless the schema fixes an id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;
using System.Xml.Schema;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.CrossConditionRules;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Helpers;
using DomainObjects.PluginObjects;
using Common.Interfaces.Statistics;
using Common.Interfaces.Job.Base;
using System.Collections;
using GalaSoft.MvvmLight.Messaging;
using DomainObjects.PluginObjects.Events;

namespace DomainObjects.Base
{
	/// <summary>
	/// Defines the <see cref="DomainObjectBase" />
	/// </summary>
	[Serializable]
	public abstract partial class DomainObjectBase : CopyPasteBase,
		IDomainObject,
		IParamId,
		ICopyPasteBase,
		IXPath,
		IDomainObjectBase,
		IParamTool<string, object>,
		IEnumerable,
		INotifyPropertyChanged,
		IEquatable<IDomainObjectBase>,
		IAtomicChangeNotificatorObject,
		IParamChangedNotificatorObject,
		IUserVisibilityItem,
		ICloneable,
		IEquatable<IDomainObject>,
		ICrossConditionRuleParamPropertiesContainter
	{
		/// <summary>
		/// Defines the VALIDATION_ERROR_LOG_MESSAGE
		/// </summary>
		private const string VALIDATION_ERROR_LOG_MESSAGE = "{0}.ValidateInputXml - {1} element not valid!";
		/// <summary>
		/// Defines the SERIALIZE_LOG_MESSAGE
		/// </summary>
		protected const string SERIALIZE_LOG_MESSAGE = "{0}.Serialize - {1} of type {2} is unhandled!";
		/// <summary>
		/// Defines the PARSE_ELEMENT_LOG_MESSAGE
		/// </summary>
		protected const string PARSE_ELEMENT_LOG_MESSAGE = "{0}.ParseElement - {1} of type {2} is unhandled!";
		/// <summary>
		/// Defines the _params
		/// </summary>
		[DataMember]
		public Dictionary<string, object> _params;
		/// <summary>
		/// Defines the _isEnabled
		/// </summary>
		protected bool _isEnabled;
		/// <summary>
		/// Defines the _xPath
		/// </summary>
		private string _xPath;
		/// <summary>
		/// Defines the _notifyParamChangedEnabled
		/// </summary>
		private bool _notifyParamChangedEnabled;
		/// <summary>
		/// Defines the paramChangedEvent
		/// </summary>
		private ParamChangedEventHandler paramChangedEvent;
		/// <summary>
		/// Defines the objectChangedEvent
		/// </summary>
		private ObjectChangedEventHandler objectChangedEvent;

		/// <summary>
		/// Defines the ParamChangedEvent
		/// </summary>
		public event ParamChangedEventHandler ParamChangedEvent
		{
			// Lock-free subscribe: combine the handler into the delegate seen, then publish it
			// only if the field still holds that delegate; if another thread changed it in
			// between, CompareExchange returns the newer value and the loop retries on it.
			add
			{
				ParamChangedEventHandler previous;
				ParamChangedEventHandler current = this.paramChangedEvent;
				do
				{
					previous = current;
					ParamChangedEventHandler updated = (ParamChangedEventHandler)Delegate.Combine(previous, value);
					// CompareExchange returns the field's value before the exchange, so equality
					// with previous means the write took effect and the loop ends.
					current = Interlocked.CompareExchange<ParamChangedEventHandler>(ref this.paramChangedEvent, updated, previous);
				}
				while (current != previous);
			}

			// Lock-free unsubscribe with the same retry loop as add, using Delegate.Remove in
			// place of Combine.
			remove
			{
				ParamChangedEventHandler previous;
				ParamChangedEventHandler current = this.paramChangedEvent;
				do
				{
					previous = current;
					ParamChangedEventHandler updated = (ParamChangedEventHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange<ParamChangedEventHandler>(ref this.paramChangedEvent, updated, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Defines the ObjectChangedEvent
		/// </summary>
		public event ObjectChangedEventHandler ObjectChangedEvent
		{
			// Same compare-and-retry subscribe loop as ParamChangedEvent, for the atomic
			// object-change delegate.
			add
			{
				ObjectChangedEventHandler previous;
				ObjectChangedEventHandler current = this.objectChangedEvent;
				do
				{
					previous = current;
					ObjectChangedEventHandler updated = (ObjectChangedEventHandler)Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange<ObjectChangedEventHandler>(ref this.objectChangedEvent, updated, previous);
				}
				while (current != previous);
			}

			// Same compare-and-retry unsubscribe loop, for the atomic object-change delegate.
			remove
			{
				ObjectChangedEventHandler previous;
				ObjectChangedEventHandler current = this.objectChangedEvent;
				do
				{
					previous = current;
					ObjectChangedEventHandler updated = (ObjectChangedEventHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange<ObjectChangedEventHandler>(ref this.objectChangedEvent, updated, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// The GetXsdTypeName
		/// </summary>
		/// <returns>The <see cref="string"/></returns>
		protected abstract string GetXsdTypeName();

		/// <summary>
		/// The GetElementName
		/// </summary>
		/// <returns>The <see cref="string"/></returns>
		protected abstract string GetElementName();

		/// <summary>
		/// Gets a value indicating whether any child node has a shortcut
		/// </summary>
		public bool HasNodesWithShortcut
		{
			// Walks the child nodes depth-first and stops at the first hit: an IParam counts when
			// its AdjustShortcut is not null, and a nested IDomainObject counts when its own
			// HasNodesWithShortcut is true. Other child nodes are ignored.
			get
			{
				foreach (object child in this.ChildNodes)
				{
					if (child is IParam)
					{
						if ((child as IParam).AdjustShortcut == null)
						{
							continue;
						}
						return true;
					}
					if (child is IDomainObject && (child as IDomainObject).HasNodesWithShortcut)
					{
						return true;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Defines the _defaultVisibility
		/// </summary>
		private VisibilityState _defaultVisibility;
		/// <summary>
		/// Defines the MaxParamId
		/// </summary>
		protected static int MaxParamId;
		/// <summary>
		/// Defines the _fixedParamId
		/// </summary>
		private int _fixedParamId = 0;
		/// <summary>
		/// Defines the _paramId
		/// </summary>
		private int _paramId = 0;
		/// <summary>
		/// Gets or sets the ParamId
		/// </summary>
		public int ParamId
		{
			get
			{
				return _paramId;
			}
			set
			{
				// A positive fixed id pins the value: with a fixed id of 7, setting 12 is ignored
				// and ParamId stays 7. No attribute, notification or counter change happens in
				// that case.
				if ((_fixedParamId > 0) && (value != _fixedParamId)) return;
				// The attribute is removed and rewritten so the XML paramId attribute always
				// mirrors the field, formatted with the invariant culture.
				this.RemoveAttribute("paramId");
				_paramId = value;
				this.SetAttribute("paramId", value.ToString(CultureInfo.InvariantCulture));
				this.RaisePropertyChanged("ParamId");
				// Keeps the shared counter above every id handed out. Setting 40 while MaxParamId
				// is 10 raises it to 41, so the next constructor takes 41 and does not reuse 40.
				if (value >= MaxParamId)
				{
					MaxParamId = value + 1;
				}
			}
		}

		/// <summary>
		/// Defines the _visibilityState
		/// </summary>
		private VisibilityState _visibilityState;
		/// <summary>
		/// Gets or sets the VisibilityState
		/// </summary>
		public VisibilityState VisibilityState
		{
			get
			{
				return _visibilityState;
			}
			set
			{
				// CombinedVisibilityState is derived from this value, so its change notification
				// is raised as well.
				_visibilityState = value;
				this.RaisePropertyChanged("VisibilityState");
				this.RaisePropertyChanged("CombinedVisibilityState");
			}
		}

		/// <summary>
		/// Defines the _hardcodedVisibilityState
		/// </summary>
		private VisibilityState _hardcodedVisibilityState;
		/// <summary>
		/// Sets the HardcodedVisibilityState
		/// </summary>
		public VisibilityState HardcodedVisibilityState
		{
			// The getter is private: outside code can only set this value, and it is read only
			// when CombinedVisibilityState is computed.
			private get
			{
				return _hardcodedVisibilityState;
			}
			set
			{
				_hardcodedVisibilityState = value;
				this.RaisePropertyChanged("CombinedVisibilityState");
			}
		}

		/// <summary>
		/// Gets the CombinedVisibilityState
		/// </summary>
		public VisibilityState CombinedVisibilityState
		{
			get
			{
				// Picks the more restrictive of the two states: Not_visible beats Disabled, which
				// beats Enabled. For example, VisibilityState Enabled with hardcoded Disabled
				// gives Disabled.
				if (this.VisibilityState == VisibilityState.Not_visible || HardcodedVisibilityState == VisibilityState.Not_visible)
					return VisibilityState.Not_visible;

				if (this.VisibilityState == VisibilityState.Disabled || HardcodedVisibilityState == VisibilityState.Disabled)
					return VisibilityState.Disabled;

				return VisibilityState.Enabled;
			}
		}

		/// <summary>
		/// Defines the _translationId
		/// </summary>
		private string _translationId;
		/// <summary>
		/// Gets or sets the TranslationId
		/// </summary>
		public string TranslationId
		{
			get
			{
				return _translationId;
			}
			set
			{
				_translationId = value;
				this.RaisePropertyChanged("TranslationId");
			}
		}

		/// <summary>
		/// Defines the _helpLink
		/// </summary>
		private string _helpLink;
		/// <summary>
		/// Gets or sets the HelpLink
		/// </summary>
		public string HelpLink
		{
			get
			{
				return _helpLink;
			}
			set
			{
				_helpLink = value;
				this.RaisePropertyChanged("HelpLink");
			}
		}

		/// <summary>
		/// Defines the _stepButtonNumber
		/// </summary>
		private List<int> _stepButtonNumber;
		/// <summary>
		/// Gets or sets the StepButtonNumber
		/// </summary>
		public List<int> StepButtonNumber
		{
			get
			{
				return _stepButtonNumber;
			}
			set
			{
				_stepButtonNumber = value;
				this.RaisePropertyChanged("StepButtonNumber");
			}
		}

		/// <summary>
		/// Defines the _minOccurs
		/// </summary>
		private decimal _minOccurs;
		/// <summary>
		/// Gets or sets the MinOccurs
		/// </summary>
		public decimal MinOccurs
		{
			get
			{
				return _minOccurs;
			}
			set
			{
				_minOccurs = value;
				this.RaisePropertyChanged("MinOccurs");
			}
		}

		/// <summary>
		/// Defines the _maxOccurs
		/// </summary>
		private decimal _maxOccurs;
		/// <summary>
		/// Gets or sets the MaxOccurs
		/// </summary>
		public decimal MaxOccurs
		{
			get
			{
				return _maxOccurs;
			}
			set
			{
				_maxOccurs = value;
				this.RaisePropertyChanged("MaxOccurs");
			}
		}

		/// <summary>
		/// Gets or sets the UserVisibility
		/// </summary>
		public Dictionary<UserClassTypesEnum, VisibilityState> UserVisibility { get; set; }

		/// <summary>
		/// Gets or sets the UserMinOccurs
		/// </summary>
		public Dictionary<UserClassTypesEnum, int> UserMinOccurs { get; set; }

		/// <summary>
		/// Gets or sets the UserMaxOccurs
		/// </summary>
		public Dictionary<UserClassTypesEnum, int> UserMaxOccurs { get; set; }

		/// <summary>
		/// Gets or sets the XPath
		/// </summary>
		public string XPath
		{
			get
			{
				return _xPath;
			}
			set
			{
				// Setting a path cascades: each child that implements IXPath gets this path plus
				// "/" plus its key. Child domain objects pass it on through this same setter, so
				// setting the root reaches the whole tree.
				_xPath = value;
				foreach (var param in _params)
				{
					if (param.Value is IXPath)
					{
						SetParamsXPath((param.Value as IXPath), param.Key);
					}
				}
				(this as IChoiceItem)?.SetItemsXpath();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsEnabled
		/// </summary>
		public virtual bool IsEnabled
		{
			// The virtual getter in this base class returns true whatever value was set; derived
			// types may override it.
			get
			{
				return true;
			}

			set
			{
				this._isEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsEnabledParamChangedNotification
		/// </summary>
		public bool IsEnabledParamChangedNotification
		{
			// This flag gates ParamChanged, OnNotifyParamChanged, OnNotifyAtomicChange and
			// InvokeAtomicChangeEvent. Parse, Serialize and RunVoidAtomicMethod switch it off
			// while they work.
			get
			{
				return _notifyParamChangedEnabled;
			}

			set

			{
				_notifyParamChangedEnabled = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DomainObjectBase"/> class.
		/// </summary>
		/// <param name="name">The name<see cref="string"/></param>
		/// <param name="doc">The doc<see cref="IExtendedXmlDocument"/></param>
		/// <param name="schema">The schema<see cref="XmlSchema"/></param>
		protected DomainObjectBase(string name, IExtendedXmlDocument doc, XmlSchema schema)
			: base(name, doc, schema)
		{
			// Unless a fixed id is already known, the next counter value is taken and the counter
			// is advanced.
			var id = this._fixedParamId > 0 ? _fixedParamId : MaxParamId++;
			// Going through the property writes the paramId attribute and keeps MaxParamId above
			// the new id.
			this.ParamId = id;
			this.UserVisibility = new Dictionary<UserClassTypesEnum, VisibilityState>();
			this.UserMinOccurs = new Dictionary<UserClassTypesEnum, int>();
			this.UserMaxOccurs = new Dictionary<UserClassTypesEnum, int>();
			IsEnabledParamChangedNotification = true;
			// The dictionary is built from the schema definition of this object's XSD type. Parse
			// and Serialize treat its keys as child element names.
			_params = ExtendedXmlElement.GetParamsDictionary(_baseSchema, DefaultInstances.CollectionTypes, GetXsdTypeName(), doc, this);
			// Schema attributes and a schema-fixed id are applied only when StepButtonNumber is
			// still null and the object is not a statistics diagnostics item.
			if ((StepButtonNumber == null) && !(this is IStatisticsDiagnosticsItem))
			{
				RefreshAttributes();
				// A positive id from the schema replaces the id drawn above and pins it through
				// _fixedParamId.
				SetFixedParamId(ExtendedXmlElement.GetFixedParamId(_baseSchema, this.GetXsdTypeName()));
			}
			// Defaults are loaded before any subscription is wired, so setting them raises no
			// ParamChanged relay from this object.
			LoadDefaultValues();
			// Every dictionary value is subscribed, including nested objects and lists, so their
			// later changes are relayed upward.
			foreach (object param in Values)
			{
				SubscribeToChanges(param);
			}
		}

		/// <summary>
		/// The SetFixedParamId
		/// </summary>
		/// <param name="value">The value<see cref="int"/></param>
		private void SetFixedParamId(int value)
		{
			// The field is stored before ParamId is assigned, so the setter's guard accepts this
			// exact value and rejects any later different one. Zero or negative leaves the current
			// id in place.
			_fixedParamId = value;
			if (_fixedParamId > 0)
			{
				ParamId = _fixedParamId;
			}
		}

		/// <summary>
		/// The SetParamsXPath
		/// </summary>
		/// <param name="param">The param<see cref="IXPath"/></param>
		/// <param name="key">The key<see cref="string"/></param>
		private void SetParamsXPath(IXPath param, string key)
		{
			// The three type checks are independent rather than else-if. Each child gets
			// "parent/key", for example XPath "job" with key "tool" gives "job/tool"; collections
			// receive the path through XPathSetter.
			if (param is Param)
			{
				(param as Param).XPath = $"{XPath}/{key}";
			}
			if (param is DomainObjectBase)
			{
				(param as DomainObjectBase).XPath = $"{XPath}/{key}";
			}
			if (param is ISerializableObservableCollectionExtended)
			{
				(param as ISerializableObservableCollectionExtended).XPathSetter = $"{XPath}/{key}";
			}
		}

		/// <summary>
		/// The SetDefaultXPath
		/// </summary>
		protected void SetDefaultXPath()
		{
			// The element name becomes the root path, and the XPath setter pushes it down to every
			// child.
			this.XPath = this.GetElementName();
		}

		/// <summary>
		/// The SubscribeToChanges
		/// </summary>
		/// <param name="param">The param<see cref="object"/></param>
		private void SubscribeToChanges(object param)
		{
			// Owners that are IResultItem wire no subscriptions at all.
			if (this is IResultItem)
			{
				return;
			}
			// A Param reports value changes to ParamChanged. An observable list has its current
			// items subscribed recursively and its CollectionChanged hooked, so items added later
			// are covered too.
			if (param is Param)
			{
				(param as Param).ValueChanged += ParamChanged;
			}
			else if (param is INotifyCollectionChanged && param is IList)
			{
				foreach (var p in (param as IList))
				{
					SubscribeToChanges(p);
				}
				(param as INotifyCollectionChanged).CollectionChanged += ParamCollectionChanged;
			}
			// Also relays nested objects' param and atomic-change events; AddSubscription removes
			// any earlier handler first, so repeating this does not double-subscribe.
			AddSubscription(param);
		}

		/// <summary>
		/// The UnsubscribeFromChanges
		/// </summary>
		/// <param name="param">The param<see cref="object"/></param>
		protected void UnsubscribeFromChanges(object param)
		{
			// Mirror of SubscribeToChanges: removes the Param handler, recurses into list items,
			// unhooks CollectionChanged, then drops the event relays.
			if (param is Param)
			{
				(param as Param).ValueChanged -= ParamChanged;
			}
			else if (param is INotifyCollectionChanged && param is IList)
			{
				foreach (var p in (param as IList))
				{
					UnsubscribeFromChanges(p);
				}
				(param as INotifyCollectionChanged).CollectionChanged -= ParamCollectionChanged;
			}
			RemoveSubscription(param);
		}

		/// <summary>
		/// The ParamCollectionChanged
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="NotifyCollectionChangedEventArgs"/></param>
		private void ParamCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only IParam items are subscribed or unsubscribed here; other items are left alone. A
			// Replace carries both old and new items, so the old one is released before the new
			// one is wired.
			if (e.OldItems != null)
			{
				foreach (var oldItem in e.OldItems)
				{
					if (oldItem is IParam)
					{
						UnsubscribeFromChanges(oldItem);
					}
				}
			}
			if (e.NewItems != null)
			{
				foreach (var newItem in e.NewItems)
				{
					if (newItem is IParam)
					{
						SubscribeToChanges(newItem);
					}
				}
			}
		}

		/// <summary>
		/// The RefreshAttributes
		/// </summary>
		private void RefreshAttributes()
		{
			// The schema's own attributes for this element name and XSD type are applied to this
			// object by ExtendedXmlElement.
			ExtendedXmlElement.GetOwnAttributes(_baseSchema, GetElementName(), GetXsdTypeName(), this);
		}

		/// <summary>
		/// The ParamChanged
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="EventArgs"/></param>
		protected void ParamChanged(object sender, EventArgs e)
		{
			// Finds the key that owns the sender, either as its direct value or as a member of a
			// list value, and raises ParamChangedEvent once for the first match. Nothing is raised
			// when notifications are off, no one listens, or the sender is not an IParam.
			if (IsEnabledParamChangedNotification)
			{
				foreach (string k in _params.Keys)
				{
					var data = _params[k];
					if (data == sender || (data is IList && (data as IList).Contains(sender)))
					{
						if (paramChangedEvent != null && sender is IParam)
						{
							// For a list member the event name is its index, for example "2" for
							// the third item, and the source is the list cast to IParamTool (null
							// if the list is not one). A direct value reports its key with this
							// object as source.
							if (data is IList)
								paramChangedEvent((data as IList).IndexOf(sender).ToString(CultureInfo.InvariantCulture),
									(data as IParamTool<string, object>));
							else
								paramChangedEvent(k, this);
						}
						return;
					}
				}
			}
		}

		/// <summary>
		/// The AddSubscription
		/// </summary>
		/// <param name="item">The item<see cref="object"/></param>
		public void AddSubscription(object item)
		{
			// Removing first makes the call idempotent: each handler is attached at most once
			// however often this runs.
			RemoveSubscription(item);
			if (item is IParamChangedNotificatorObject)
			{
				(item as IParamChangedNotificatorObject).ParamChangedEvent += OnNotifyParamChanged;

				// The atomic-change relay is wired only for items that also raise param-changed
				// events.
				if (item is IAtomicChangeNotificatorObject)
				{
					(item as IAtomicChangeNotificatorObject).ObjectChangedEvent += OnNotifyAtomicChange;
				}
			}
		}

		/// <summary>
		/// The RemoveSubscription
		/// </summary>
		/// <param name="item">The item<see cref="object"/></param>
		public void RemoveSubscription(object item)
		{
			if (item is IParamChangedNotificatorObject)
			{
				(item as IParamChangedNotificatorObject).ParamChangedEvent -= OnNotifyParamChanged;

				if (item is IAtomicChangeNotificatorObject)
				{
					(item as IAtomicChangeNotificatorObject).ObjectChangedEvent -= OnNotifyAtomicChange;
				}
			}
		}

		/// <summary>
		/// The PreSerialize
		/// </summary>
		/// <param name="xmlDoc">The xmlDoc<see cref="XmlDocument"/></param>
		/// <param name="element">The element<see cref="XmlElement"/></param>
		/// <returns>The <see cref="bool"/></returns>
		protected virtual bool PreSerialize(XmlDocument xmlDoc, XmlElement element) => true;

		/// <summary>
		/// The PreParse
		/// </summary>
		/// <param name="element">The element<see cref="XmlElement"/></param>
		/// <returns>The <see cref="bool"/></returns>
		protected virtual bool PreParse(XmlElement element) => true;

		/// <summary>
		/// The PostParse
		/// </summary>
		protected virtual void PostParse()
		{
		}

		/// <summary>
		/// The RunVoidAtomicMethod
		/// </summary>
		/// <param name="methodToExecute">The methodToExecute<see cref="Action"/></param>
		protected void RunVoidAtomicMethod(Action methodToExecute)
		{
			// Notifications are suppressed while the action runs, the previous flag is restored,
			// and then one atomic change event is raised if notifications are on again. In nested
			// calls the inner call restores false, so only the outermost call raises the event.
			var notificationOldValue = this.IsEnabledParamChangedNotification;
			this.IsEnabledParamChangedNotification = false;
			methodToExecute();
			this.IsEnabledParamChangedNotification = notificationOldValue;
			if (this.IsEnabledParamChangedNotification) this.InvokeAtomicChangeEvent();
		}

		/// <summary>
		/// The InvokeAtomicChangeEvent
		/// </summary>
		/// <param name="needAcquireImage">The needAcquireImage<see cref="bool"/></param>
		/// <param name="needGetResult">The needGetResult<see cref="bool"/></param>
		protected void InvokeAtomicChangeEvent(bool needAcquireImage = false, bool needGetResult = false)
		{
			// Each handler in the invocation list is called in turn with the same two flags.
			if (objectChangedEvent != null && IsEnabledParamChangedNotification)
			{
				foreach (Delegate d in objectChangedEvent.GetInvocationList())
				{
					ObjectChangedEventHandler obj = (ObjectChangedEventHandler)d;
					if (obj != null)
					{
						obj(needAcquireImage, needGetResult);
					}
				}
			}
		}

		/// <summary>
		/// The OnNotifyAtomicChange
		/// </summary>
		/// <param name="needAcquireImage">The needAcquireImage<see cref="bool"/></param>
		/// <param name="needGetResult">The needGetResult<see cref="bool"/></param>
		protected void OnNotifyAtomicChange(bool needAcquireImage, bool needGetResult)
		{
			// Relays a nested object's atomic change to this object's own subscribers with the
			// flags unchanged, while notifications are enabled.
			if (objectChangedEvent != null && IsEnabledParamChangedNotification)
			{
				objectChangedEvent(needAcquireImage, needGetResult);
			}
		}

		/// <summary>
		/// The OnNotifyParamChanged
		/// </summary>
		/// <param name="parametername">The parametername<see cref="string"/></param>
		/// <param name="parameterserializationbaseparentobject">The parameterserializationbaseparentobject<see cref="IParamTool{string, object}"/></param>
		protected void OnNotifyParamChanged(string parametername, IParamTool<string, object> parameterserializationbaseparentobject)
		{
			// Passes the nested name and source on unchanged, so listeners at the top see the
			// innermost owner of the changed param.
			if (paramChangedEvent != null && IsEnabledParamChangedNotification)
			{
				paramChangedEvent(parametername, parameterserializationbaseparentobject);
			}
		}

		/// <summary>
		/// The LoadDefaultValues
		/// </summary>
		private void LoadDefaultValues()
		{
			// Entries whose default is null or the literal "ND" are skipped. Each other entry is
			// converted by the Param's value type; doubles are parsed with the invariant culture,
			// so "0.5" reads the same under any locale.
			foreach (KeyValuePair<string, object> entry in _params)
			{
				if (entry.Value is Param param && param.DefaultValue != "ND" && param.DefaultValue != null)
				{
					try
					{
						var defaultValue = param.DefaultValue;
						if (param is Param<int>)
						{
							(param as Param<int>).Value = int.Parse(defaultValue);
						}
						else if (param is Param<double>)
						{
							(param as Param<double>).Value = double.Parse(defaultValue, CultureInfo.InvariantCulture);
						}
						else if (param is Param<bool>)
						{
							(param as Param<bool>).Value = bool.Parse(defaultValue);
						}
						else if (param is Param<string>)
						{
							(param as Param<string>).Value = defaultValue;
						}
						else if (param is ParamSet paramSet)
						{
							// Comma-separated integers form the set's defaults, and tokens that
							// are not integers are dropped: "1,x,3" gives [1, 3].
							ObservableCollection<int> list = new ObservableCollection<int>();
							var defValues = defaultValue.Split(',');
							foreach (var val in defValues)
							{
								if (int.TryParse(val, out var intVal))
								{
									list.Add(intVal);
								}
							}
							paramSet.SetDefaults(list);
						}
						else
						{
							// A default for a Param type not listed above is only logged, not
							// applied.
							this.log(logLevels.Information,
								"loadDefaultValues - Unhandled default value {0} for param {1} of type {2}",
								defaultValue, param.TranslationId, param.GetType().ToString());
						}
					}
					catch
					{
						// Any conversion failure is logged and rethrown as a plain Exception, so
						// the constructor that called this fails.
						this.log(logLevels.Error,
							"loadDefaultValues - Error parsing element default {0} with value {1}",
							param.TranslationId, param.DefaultValue);
						throw new Exception(
							$"Error parsing element default {param.TranslationId} with value {param.DefaultValue}");
					}
				}

				// Typed collections are cleared and then refilled. Because Count is 0 after Clear,
				// each loop adds exactly MinOccurs default items: MinOccurs 3 gives three items,
				// each taking the collection's attributes.
				if (entry.Value is ISerializableObservableCollection param1 && param1.DefaultValue != "ND" && param1.DefaultValue != null)
				{
					try
					{
						var defaultValue = param1.DefaultValue;
						if (param1 is SerializableObservableCollection<IParam<string>> collectionString)
						{
							collectionString.Clear();
							for (var index = collectionString.Count; index < collectionString.MinOccurs; index++)
							{
								var newParam = new Param<string>(defaultValue, entry.Key, this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
								newParam.SetAttributes(collectionString);
								collectionString.Add(newParam);
							}
						}
						else if (param1 is SerializableObservableCollection<IParam<int>> collectionInt)
						{
							collectionInt.Clear();
							for (var index = collectionInt.Count; index < collectionInt.MinOccurs; index++)
							{
								var newParam = new Param<int>(int.Parse(defaultValue), entry.Key, this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
								newParam.SetAttributes(collectionInt);
								collectionInt.Add(newParam);
							}
						}
						else if (param1 is SerializableObservableCollection<IParam<double>> collection)
						{
							collection.Clear();
							for (var index = collection.Count; index < collection.MinOccurs; index++)
							{
								var newParam = new Param<double>(double.Parse(defaultValue, CultureInfo.InvariantCulture), entry.Key, this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
								newParam.SetAttributes(collection);
								collection.Add(newParam);
							}
						}
						else if (param1 is SerializableObservableCollection<IDeviceReferenceItem> collection1)
						{
							// A device reference collection is not cleared; one item is resolved
							// from the container, its RefKey is set from the default, and it is
							// appended.
							var newParam = Common.Helpers.ContainerAccessor.ContainerAccessor.Current.ResolveExternalType<IDeviceReferenceItem>(_baseSchema);
							newParam.RefKey = int.Parse(defaultValue);
							collection1.Add(newParam);
						}
						else
						{
							this.log(logLevels.Information,
								"loadDefaultValues - Unhandled default value {0} for param {1} of type {2}", defaultValue, param1.TranslationId,
								param1.GetType().ToString());
						}
					}
					catch
					{
						this.log(logLevels.Error,
							"loadDefaultValues - Error parsing element default {0} with value {1}", param1.TranslationId,
							(param1).DefaultValue);
						throw new Exception(
							$"Error parsing element default {param1.TranslationId} with value {param1.DefaultValue}");
					}
				}
			}
		}

		/// <summary>
		/// The CheckParamId
		/// </summary>
		private void CheckParamId()
		{
			// Same rule as the constructor: a fixed id wins, otherwise a fresh counter value is
			// taken. RefreshParamId uses this to give copies new ids.
			var id = this._fixedParamId > 0 ? _fixedParamId : MaxParamId++;
			ParamId = id;
		}

		/// <summary>
		/// Gets the Keys
		/// </summary>
		public ICollection<string> Keys
		{
			get { return _params.Keys; }
		}

		/// <summary>
		/// Gets the Values
		/// </summary>
		public ICollection<object> Values
		{
			get { return _params.Values; }
		}

		/// <summary>
		/// Gets the Count
		/// </summary>
		public int Count
		{
			get { return _params.Count; }
		}

		/// <summary>
		/// The ContainsKey
		/// </summary>
		/// <param name="key">The key<see cref="string"/></param>
		/// <returns>The <see cref="bool"/></returns>
		public bool ContainsKey(string key)
		{
			return _params.ContainsKey(key);
		}

		/// <summary>
		/// The GetEnumerator
		/// </summary>
		/// <returns>The <see cref="IEnumerator"/></returns>
		public IEnumerator GetEnumerator()
		{
			// Enumerates the underlying dictionary, so each element is a KeyValuePair of string
			// and object.
			return _params.GetEnumerator();
		}

		/// <summary>
		/// Gets or sets the param with the given key
		/// </summary>
		/// <param name="key">The key<see cref="string"/></param>
		/// <returns>The <see cref="object"/></returns>
		public object this[string key]
		{
			get
			{
				// Unknown keys read as null instead of throwing.
				if (_params.ContainsKey(key))
				{
					return _params[key];
				}
				return null;
			}
			set
			{
				// Only existing keys can be replaced; setting an unknown key does nothing. A
				// KeyValuePair of int and string is stored as its string part, so (3, "High")
				// stores "High". PropertyChanged is raised with the key as the property name.
				if (_params.ContainsKey(key))
				{
					if (value is KeyValuePair<int, string>)
					{
						_params[key] = ((KeyValuePair<int, string>)value).Value;
					}
					else
					{
						_params[key] = value;
					}
					this.RaisePropertyChanged(key);
				}
			}
		}

		/// <summary>
		/// The SerializeObject
		/// </summary>
		/// <param name="objectInstance">The objectInstance<see cref="IDomainObject"/></param>
		/// <param name="xmlDoc">The xmlDoc<see cref="XmlDocument"/></param>
		/// <param name="element">The element<see cref="XmlElement"/></param>
		/// <param name="name">The name<see cref="string"/></param>
		protected void SerializeObject(IDomainObject objectInstance, XmlDocument xmlDoc, XmlElement element, string name)
		{
			// The child element is named by the caller's key, filled, and then appended under the
			// parent.
			var chldElement = xmlDoc.CreateElement(name);
			Serialize(xmlDoc, chldElement, objectInstance);
			element.AppendChild(chldElement);
		}

		/// <summary>
		/// The Parse
		/// </summary>
		/// <param name="element">The element<see cref="XmlElement"/></param>
		/// <param name="item">The item<see cref="IDomainObjectBase"/></param>
		/// <returns>The <see cref="bool"/></returns>
		protected bool Parse(XmlElement element, IDomainObjectBase item)
		{
			// Reads the element into item, not into this; returns false for an item that is not a
			// DomainObjectBase or an element that fails validation. Notifications on item are off
			// throughout and end up switched on, not restored.
			bool result = true;
			if (!(item is DomainObjectBase))
			{
				return false;
			}
			(item as DomainObjectBase).IsEnabledParamChangedNotification = false;
			if (!(item as DomainObjectBase).ValidateInputXml(element))
			{
				this.log(logLevels.Error, VALIDATION_ERROR_LOG_MESSAGE, GetType().Name, GetElementName());
				(item as DomainObjectBase).IsEnabledParamChangedNotification = true;
				return false;
			}
			// Id, reference key and value attributes are read before the children, and each
			// applies only if item implements the matching interface.
			GetItemAttributes(item, element);
			var paramTool = (IParamTool<string, object>)item;
			var comparer = new XmlNodeListComparer();
			if ((item as DomainObjectBase).PreParse(element))
			{
				var keys = paramTool.Keys.ToList();
				// Nodes judged duplicates by XmlNodeListComparer are dropped, so each element name
				// is handled once; lists then read all their occurrences through
				// ParseCollectionItems.
				var nodes = element.ChildNodes.OfType<XmlNode>().Distinct(comparer);
				foreach (var node in nodes)
				{
					// Elements whose names are not keys of the item are ignored.
					if (keys.Contains(node.Name))
					{
						// Takes the first element with this name in document order among all
						// descendants of the element.
						var currentNode = element.GetElementsByTagName(node.Name).Item(0) as XmlElement;
						// ParamSet is tested before IParam, then nested objects, which are parsed
						// recursively, then lists, which are read from the parent element.
						if (paramTool[node.Name] is ParamSet set)
						{
							set.Parse(currentNode);
						}
						else if (paramTool[node.Name] is IParam param)
						{
							ParseCommonParamExtender(param, currentNode);
						}
						else if (paramTool[node.Name] is IDomainObject obj)
						{
							Parse(currentNode, obj);
						}
						else if (paramTool[node.Name] is IList)
						{
							ParseCollectionItems(element, node.Name, item);
						}
						else
						{
							// An unhandled value type is logged and makes the result false, but
							// parsing goes on with the remaining nodes.
							this.log(logLevels.Error, PARSE_ELEMENT_LOG_MESSAGE, GetType().Name, node.Name,
								(paramTool[node.Name]).GetType().ToString());
							result = false;
						}
					}
				}

				// Selects keys that hold a list but have no element in the XML.
				bool Func(string s)
				{
					return !nodes.Any(d => d.Name == s) && paramTool[s] is IList;
				}

				// Lists with no elements in the XML are emptied, so an absent element means an
				// empty list rather than leftover items.
				foreach (var toClear in paramTool.Keys.Where(Func))
				{
					if (paramTool[toClear] is IList list)
					{
						list.Clear();
					}
				}
			}
			(item as DomainObjectBase).PostParse();
			(item as DomainObjectBase).IsEnabledParamChangedNotification = true;
			return result;
		}

		/// <summary>
		/// The GetItemAttributes
		/// </summary>
		/// <param name="item">The item<see cref="IDomainObjectBase"/></param>
		/// <param name="element">The element<see cref="XmlElement"/></param>
		private void GetItemAttributes(IDomainObjectBase item, XmlElement element)
		{
			// Each attribute is applied only if item implements the matching interface.
			if (item is IParamId)
			{
				(item as IParamId).ParamId = ExtendedXmlElement.GetParamIdAttribute(element);
			}
			if (item is IReferencable)
			{
				(item as IReferencable).RefKey = ExtendedXmlElement.GetParamRefKeyAttribute(element);
			}
			if( item is IValueAttributeOwner owner )
			{
				// A missing value attribute gives 0.
				owner.ValueAttribute = ParseIntAttribute( element, "value" );
			}
		}

		/// <summary>
		/// The ParseCommonParamExtender
		/// </summary>
		/// <param name="paramExtender">The paramExtender<see cref="IParam"/></param>
		/// <param name="subElement">The subElement<see cref="XmlElement"/></param>
		protected void ParseCommonParamExtender(IParam paramExtender, XmlElement subElement)
		{
			// Only int, double, bool and string params are read here; any other IParam is left
			// unchanged. The value is parsed by ExtendedXmlElement and handed to Param.Parse with
			// the element.
			if (paramExtender is Param<int> intParam)
			{
				(paramExtender as Param<int>)?.Parse(subElement, ExtendedXmlElement.ParseIntValue(subElement));
			}
			else if (paramExtender is Param<double> doubleParam)
			{
				(paramExtender as Param<double>)?.Parse(subElement, ExtendedXmlElement.ParseDoubleValue(subElement));
			}
			else if (paramExtender is Param<bool> boolParam)
			{
				(paramExtender as Param<bool>)?.Parse(subElement, ExtendedXmlElement.ParseBoolValue(subElement));
			}
			else if (paramExtender is Param<string> stringParam)
			{
				(paramExtender as Param<string>)?.Parse(subElement, ExtendedXmlElement.ParseStringValue(subElement));
			}
		}

		/// <summary>
		/// The ParseCollectionItems
		/// </summary>
		/// <param name="element">The element<see cref="XmlElement"/></param>
		/// <param name="name">The name<see cref="string"/></param>
		/// <param name="item">The item<see cref="IDomainObjectBase"/></param>
		protected void ParseCollectionItems(XmlElement element, string name, IDomainObjectBase item)
		{
			// The collection's type must be generic: its first type argument names the item type
			// used to create new items.
			var type = ((IParamTool<string, object>)item)[name].GetType();
			var subType = type.GetGenericArguments()[0];
			var collection = ((IParamTool<string, object>)item)[name] as IList;
			if (collection != null && item is DomainObjectBase)
			{
				(item as DomainObjectBase).IsEnabledParamChangedNotification = false;
				// SelectNodes with a bare name matches only direct children with that name.
				var nodeList = element.SelectNodes(name);
				if (nodeList != null)
				{
					// Surplus items are removed from the end: five items and three nodes remove
					// indexes 4 and 3. With no nodes at all, every item is removed.
					if (collection.Count > nodeList.Count)
					{
						for (int i = collection.Count - 1; i >= nodeList.Count; i--)
						{
							collection.RemoveAt(i);
						}
					}
					if (nodeList.Count > 0)
					{
						var index = 0;
						foreach (XmlNode node in nodeList)
						{
							var subElement = node as XmlElement;
							// An existing item at the same index is reused and overwritten; a
							// missing one is created through the owner document with the generic
							// item type.
							var listItem = collection.Count > index ? collection[index] : ((item as XmlElement).OwnerDocument as IExtendedXmlDocument).CreateElement(name, subType);
							if (listItem is IDomainObject)
							{
								Parse(subElement, listItem as IDomainObject);
							}
							else if (listItem is IParam)
							{
								ParseCommonParamExtender(listItem as IParam, subElement);
							}
							(item as DomainObjectBase).AddSubscription(listItem);
							if (listItem is Param)
							{
								(listItem as Param).SetAttributes(collection as ISerializableObservableCollection);
							}
							// Only newly created items are appended, so reused items keep their
							// position.
							if (!collection.Contains(listItem))
							{
								collection.Add(listItem);
							}
							index++;
						}
					}
				}
				(item as DomainObjectBase).IsEnabledParamChangedNotification = true;
			}
		}

		/// <summary>
		/// The SerializeListItems
		/// </summary>
		/// <param name="xmlDoc">The xmlDoc<see cref="XmlDocument"/></param>
		/// <param name="element">The element<see cref="XmlElement"/></param>
		/// <param name="name">The name<see cref="string"/></param>
		/// <param name="item">The item<see cref="IDomainObjectBase"/></param>
		private void SerializeListItems(XmlDocument xmlDoc, XmlElement element, string name, IDomainObjectBase item)
		{
			// Writes one element named after the key for each item; an item that is neither
			// IDomainObject nor Param produces an empty element.
			var collection = ((IParamTool<string, object>)item)[name] as IList;
			if (collection != null)
			{
				foreach (var listItem in collection)
				{
					var subElement = xmlDoc.CreateElement(name);
					if (listItem is IDomainObject)
					{
						Serialize(xmlDoc, subElement, listItem as IDomainObject);
					}
					else if (listItem is Param)
					{
						(listItem as Param).Serialize(xmlDoc, subElement);
					}
					element.AppendChild(subElement);
				}
			}
		}

		/// <summary>
		/// The Serialize
		/// </summary>
		/// <param name="xmlDoc">The xmlDoc<see cref="XmlDocument"/></param>
		/// <param name="element">The element<see cref="XmlElement"/></param>
		/// <param name="item">The item<see cref="IDomainObjectBase"/></param>
		/// <returns>The <see cref="bool"/></returns>
		protected bool Serialize(XmlDocument xmlDoc, XmlElement element, IDomainObjectBase item)
		{
			// Writes item into element; returns false for an item that is not a DomainObjectBase
			// or a target element whose name fails validation.
			var domainObjectBase = item as DomainObjectBase;
			if (domainObjectBase == null)
			{
				return false;
			}
			bool result = true;
			if (!domainObjectBase.ValidateInputXml(element))
			{
				this.log(logLevels.Error, VALIDATION_ERROR_LOG_MESSAGE, GetType().Name, GetElementName());
				return false;
			}
			// The paramId attribute is written for IParamId objects except AnalysisEventReference
			// and TimeoutEventType; refKey is written only when it is positive.
			if (domainObjectBase is IParamId && !(domainObjectBase is AnalysisEventReference) && !(domainObjectBase is TimeoutEventType))
			{
				ExtendedXmlElement.SetParamIdAttribute(element, (domainObjectBase as IParamId).ParamId);
			}
			if ((domainObjectBase is IReferencable) && (domainObjectBase as IReferencable).RefKey > 0)
			{
				ExtendedXmlElement.SetParamRefKeyAttribute(element, (domainObjectBase as IReferencable).RefKey);
			}

			// Notifications on the item are off while it is read, and are switched back on
			// afterwards whatever PreSerialize returns.
			domainObjectBase.IsEnabledParamChangedNotification = false;
			if (domainObjectBase.PreSerialize(xmlDoc, element))
			{
				foreach (var key in domainObjectBase.Keys)
				{
					// A ParamSet writes straight into the owner element. A Param or nested object
					// gets its own child element named by the key, and a list gets one element per
					// item.
					if (domainObjectBase[key] is ParamSet paramSet)
						paramSet.Serialize(xmlDoc, element);
					else if (domainObjectBase[key] is Param param)
					{
						var subElement = xmlDoc.CreateElement(key);
						param.Serialize(xmlDoc, subElement);
						element.AppendChild(subElement);
					}
					else if (domainObjectBase[key] is IDomainObject)
					{
						SerializeObject(domainObjectBase[key] as IDomainObject, xmlDoc, element, key);
					}
					else if (domainObjectBase[key] is IList)
					{
						SerializeListItems(xmlDoc, element, key, domainObjectBase);
					}
					else
					{
						// An unhandled value type is logged and makes the result false, but the
						// remaining keys are still written.
						this.log(logLevels.Error, SERIALIZE_LOG_MESSAGE, GetType().Name, key, domainObjectBase[key].GetType().ToString());
						result = false;
					}
				}
			}
			domainObjectBase.IsEnabledParamChangedNotification = true;
			return result;
		}

		/// <summary>
		/// The ParseIntAttribute
		/// </summary>
		/// <param name="xmlElement">The xmlElement<see cref="XmlElement"/></param>
		/// <param name="attributeName">The attributeName<see cref="string"/></param>
		/// <returns>The <see cref="int"/></returns>
		protected int ParseIntAttribute(XmlElement xmlElement, string attributeName)
		{
			// A missing attribute gives 0; a present one is converted with Convert.ToInt32 and
			// throws if it is not numeric.
			if (xmlElement.HasAttribute(attributeName))
			{
				return Convert.ToInt32(xmlElement.GetAttribute(attributeName));
			}
			return 0;
		}

		/// <summary>
		/// The EqualsDomainObject
		/// </summary>
		/// <param name="other">The other<see cref="IDomainObjectBase"/></param>
		/// <returns>The <see cref="bool"/></returns>
		public bool EqualsDomainObject(IDomainObjectBase other)
		{
			// Anything that is not an IDomainObject is never equal.
			if ((other is IDomainObject) == false)
			{
				return false;
			}
			return this.EqualsDomainObject(other as IDomainObject);
		}

		/// <summary>
		/// The EqualsDomainObject
		/// </summary>
		/// <param name="other">The other<see cref="IDomainObject"/></param>
		/// <returns>The <see cref="bool"/></returns>
		public bool EqualsDomainObject(IDomainObject other)
		{
			// Structural comparison that stops at the first difference: ids, then reference keys,
			// then the number of entries, then each key of this object.
			if ((this is IParamId) && (other is IParamId) && ((this as IParamId).ParamId != (other as IParamId).ParamId))
			{
				return false;
			}
			if ((this is IReferencable) && (other is IReferencable) && ((this as IReferencable).RefKey != (other as IReferencable).RefKey))
			{
				return false;
			}
			if ((other is DomainObjectBase) && (_params.Count != (other as DomainObjectBase)._params.Count))
			{
				return false;
			}
			// When both objects are IToolResultFilterType, their Equals result must also hold.
			if (this is IToolResultFilterType && other is IToolResultFilterType)
			{
				if (!this.Equals(other))
					return false;
			}
			foreach (var param in this._params)
			{
				// Keys that only the other object has are caught by the count check above whenever
				// the other is a DomainObjectBase.
				if (!((IParamTool<string, object>)other).ContainsKey(param.Key))
				{
					return false;
				}
				if (param.Value is IDomainObject)
				{
					if (!(((IParamTool<string, object>)other)[param.Key] is IDomainObject)
							|| !((param.Value as IDomainObject).EqualsDomainObject(((IParamTool<string, object>)other)[param.Key] as IDomainObject)))
					{
						return false;
					}
				}
				if (param.Value is IParam)
				{
					// Params are compared by string value. For "channelname" and "localport" a
					// different value is ignored, but the other value must still be an IParam.
					if (!(((IParamTool<string, object>)other)[param.Key] is IParam)
						|| ((param.Value as IParam).GetStringValue() != (((IParamTool<string, object>)other)[param.Key] as IParam).GetStringValue()) && param.Key != "channelname" && param.Key != "localport")
					{
						return false;
					}
				}
				if (param.Value is ISerializableObservableCollection)
				{
					// Collections are compared with EqualsSerializableObservableCollection.
					if (!(((IParamTool<string, object>)other)[param.Key] is ISerializableObservableCollection) || !((param.Value as ISerializableObservableCollection).EqualsSerializableObservableCollection(((IParamTool<string, object>)other)[param.Key] as ISerializableObservableCollection)))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// The Equals
		/// </summary>
		/// <param name="other">The other<see cref="IDomainObjectBase"/></param>
		/// <returns>The <see cref="bool"/></returns>
		public bool Equals(IDomainObjectBase other)
		{
			// Delegates to the base class Equals, not to the structural EqualsDomainObject
			// comparison.
			return base.Equals(other);
		}

		/// <summary>
		/// The Equals
		/// </summary>
		/// <param name="other">The other<see cref="IDomainObject"/></param>
		/// <returns>The <see cref="bool"/></returns>
		public bool Equals(IDomainObject other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// The Clone
		/// </summary>
		/// <returns>The <see cref="object"/></returns>
		public object Clone()
		{
			// The concrete type comes from the XSD type name; when none is found the clone is
			// null.
			var type = TypeHelper.GetItemType(GetXsdTypeName());
			if (type != null)
			{
				object result;
				// Jobs and environment settings are built directly from the schema; any other type
				// is created through the owner document.
				if (type == typeof(IJobType))
					result = new Job(this._baseSchema);
				else if (type == typeof(IEnvironmentType))
					result = new PluginCurrentModelEnvironmentSettings(this._baseSchema);
				else
					result = (this.OwnerDocument as IExtendedXmlDocument).CreateElement(GetElementName(), type);
				// Deep copy by round trip: this object is serialized into a scratch document and
				// parsed into the new instance. The clone reads back the paramId values that were
				// written.
				var doc = new XmlDocument();
				doc.PreserveWhitespace = true;
				XmlElement element = doc.CreateElement(GetElementName());
				this.Serialize(doc, element, this);
				this.Parse(element, result as DomainObjectBase);
				(result as DomainObjectBase)?.CopyAttributes(this);
				// A cloned job rebuilds its references after parsing.
				if (type == typeof(IJobType))
				{
					(result as Job).CreateReferences();
				}
				return result;
			}
			return null;
		}

		/// <summary>
		/// The CopyItem
		/// </summary>
		/// <returns>The <see cref="IDomainObject"/></returns>
		public IDomainObject CopyItem()
		{
			// Builds the copy the same way as Clone, then gives it fresh ids and refreshes its
			// shortcuts.
			object result = null;
			var type = TypeHelper.GetItemType(GetXsdTypeName());
			if (type != null)
			{
				if (type == typeof(IJobType))
					result = new Job(this._baseSchema);
				else if (type == typeof(IEnvironmentType))
					result = new PluginCurrentModelEnvironmentSettings(this._baseSchema);
				else
					result = (this.OwnerDocument as IExtendedXmlDocument).CreateElement(GetElementName(), type);
				var doc = new XmlDocument() { PreserveWhitespace = true };
				XmlElement element = doc.CreateElement(GetElementName());
				this.Serialize(doc, element, this);
				this.Parse(element, result as DomainObjectBase);
				(result as DomainObjectBase)?.CopyAttributes(this);

				// Unlike Clone, the copy and its nested objects get new ids, unless an id is fixed
				// by the schema.
				RefreshParamId((DomainObjectBase)result);
				((DomainObjectBase)result).RefreshShortcutsTree();
				return (IDomainObject)result;
			}
			return null;
		}

		/// <summary>
		/// The RefreshParamId
		/// </summary>
		/// <param name="item">The item<see cref="DomainObjectBase"/></param>
		private void RefreshParamId(DomainObjectBase item)
		{
			// Walks the child nodes recursively; only DomainObjectBase children are visited.
			if (item is IParamId)
			{
				item.CheckParamId();
			}
			foreach (var childNode in item.ChildNodes)
			{
				if (childNode is DomainObjectBase)
				{
					RefreshParamId((DomainObjectBase)childNode);
				}
			}
		}

		/// <summary>
		/// The RefreshShortcutsTree
		/// </summary>
		private void RefreshShortcutsTree()
		{
			// Assigning AdjustShortcut to itself makes its setter run again for every Param in the
			// tree.
			foreach (var childNode in this.ChildNodes)
			{
				if (childNode is Param)
					(childNode as Param).AdjustShortcut = (childNode as Param).AdjustShortcut;
				else if (childNode is DomainObjectBase)
					(childNode as DomainObjectBase).RefreshShortcutsTree();
			}
		}

		/// <summary>
		/// The CopyAttributes
		/// </summary>
		/// <param name="domainObjectBase">The domainObjectBase<see cref="DomainObjectBase"/></param>
		private void CopyAttributes(DomainObjectBase domainObjectBase)
		{
			// Copies the state that the serialize and parse round trip does not carry. The
			// StepButtonNumber list is shared by reference, not duplicated.
			VisibilityState = domainObjectBase.VisibilityState;
			DefaultVisibility = domainObjectBase.DefaultVisibility;
			TranslationId = domainObjectBase.TranslationId;
			StepButtonNumber = domainObjectBase.StepButtonNumber;
			MinOccurs = domainObjectBase.MinOccurs;
			MaxOccurs = domainObjectBase.MaxOccurs;
		}

		/// <summary>
		/// The log
		/// </summary>
		/// <param name="level">The level<see cref="logLevels"/></param>
		/// <param name="format">The format<see cref="string"/></param>
		/// <param name="args">The args<see cref="object[]"/></param>
		protected void log(logLevels level, string format, params object[] args)
		{
			// All messages go to the shared logger held by ExtendedXmlElement.Diagnostic.
			ExtendedXmlElement.Diagnostic.Logger.log(level, format, args);
		}

		/// <summary>
		/// The ValidateInputXml
		/// </summary>
		/// <param name="element">The element<see cref="XmlElement"/></param>
		/// <returns>The <see cref="bool"/></returns>
		protected virtual bool ValidateInputXml(XmlElement element)
		{
			// A null element passes. A name mismatch also passes when the element's local name is
			// one of the four listed or this object's element name is "outputchannelreference":
			// for example, element "mastersinglevalue" passes for any object.
			if (element == null || element.LocalName != GetElementName())
			{
				if (element != null &&
					element.LocalName != "sourceoutputreference" &&
					GetElementName() != "outputchannelreference" &&
					element.LocalName != "masteraggregatevalue" &&
					element.LocalName != "mastersinglevalue" &&
					element.LocalName != "slavesinglevalues")
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Gets or sets the DefaultVisibility
		/// </summary>
		public VisibilityState DefaultVisibility
		{
			get
			{
				return _defaultVisibility;
			}
			set
			{
				_defaultVisibility = value;
				RaisePropertyChanged("DefaultVisibility");
			}
		}

		/// <summary>
		/// Gets or sets the CCRVisibility
		/// </summary>
		public VisibilityState CCRVisibility
		{
			// Alias of VisibilityState; the setter goes through that property, so both of its
			// change notifications are raised.
			get
			{
				return _visibilityState;
			}
			set
			{
				VisibilityState = value;
			}
		}
    }
}
