/*
 * Represents one field of an output message, with its values kept in the base class's _params
 * table. Change handlers set up in the constructor make a switch of filling mode to 0 let the
 * field's type item check its cutting pattern, and make a change of fill pattern or field length
 * cut the pattern down to the field length. FieldType swaps the type element and moves the change
 * subscription to the new one. Number, ToolNumber and IsSelected are plain values that raise
 * change notifications.
 */
using System;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.OutputDataformat
{
   public class MessageField : DomainObjectBase, IOutputMessageFieldType
   {
      #region Member Variables

      private const string ELEMENT_NAME = "messagefield";

      private int _toolNumber;
      private int _number;
      private Boolean _isSelected;

      #endregion

      #region Constructors

      //Wichtig: fuer Serialisierung
      public MessageField(string name, IExtendedXmlDocument doc, XmlSchema schema)
         : base(name, doc, schema)
      {
         (_params["fillingmode"] as Param<int>).ValueChanged += MessageFieldValueChanged;
         (_params["fillingpattern"] as Param<string>).ValueChanged += MessageFieldLengthValueChanged;
         (_params["fieldlength"] as Param<int>).ValueChanged += MessageFieldLengthValueChanged;

         //minvalue korrigieren
         if ((_params["fillingpattern"] as Param).MinValue > (_params["fieldlength"] as Param).MinValue)
         {
            (_params["fillingpattern"] as Param).MinValue = (_params["fieldlength"] as Param).MinValue;
         }
         else if ((_params["fieldlength"] as Param).MinValue < (_params["fillingpattern"] as Param).MinValue)
         {
            (_params["fieldlength"] as Param).MinValue = (_params["fillingpattern"] as Param).MinValue;
         }
      }

      /// <summary>
      /// Builds the field under the default element name messagefield; the named constructor wires
      /// the handlers and, when fillingpattern's minimum is above fieldlength's, lowers it to
      /// fieldlength's minimum.
      /// </summary>
      public MessageField(IExtendedXmlDocument doc, XmlSchema schema)
         : this(ELEMENT_NAME, doc, schema)
      {
         (_params["fillingmode"] as Param<int>).ValueChanged += MessageFieldValueChanged;
      }

      #endregion

      #region Public Properties

      /// <summary>
      /// The getter casts to IOutputMessageFieldElementType, so the stored object must implement
      /// it; the setter moves the subscription from the old param to the new one before raising
      /// FieldType.
      /// </summary>
      public IMessageFieldElementType FieldType
      {
         get
         {
            return (IOutputMessageFieldElementType)_params["fieldtype"];
         }
         set
         {
            RemoveSubscription(_params["fieldtype"]);
            _params["fieldtype"] = value;
            AddSubscription(_params["fieldtype"]);
            RaisePropertyChanged("FieldType");
         }
      }

      public int FillingMode
      {
         get { return (_params["fillingmode"] as Param<int>).Value; }
         set
         {
            (_params["fillingmode"] as Param<int>).Value = value; RaisePropertyChanged("FillingMode");
         }
      }

      public int FieldJustification
      {
         get { return (_params["fieldJustification"] as Param<int>).Value; }
         set
         {
            (_params["fieldJustification"] as Param<int>).Value = value; RaisePropertyChanged("FieldJustification");
         }
      }

      #endregion

      public int Number
      {
         get { return _number; }
         set { _number = value; RaisePropertyChanged("Number"); }
      }

      public int ToolNumber
      {
         get { return _toolNumber; }
         set { _toolNumber = value; RaisePropertyChanged("ToolNumber"); }
      }

      public Boolean IsSelected
      {
         get { return _isSelected; }
         set { _isSelected = value; RaisePropertyChanged("IsSelected"); }
      }

      /// <summary>
      /// Unlike the other flags, IsExpanded raises no change notification.
      /// </summary>
      public Boolean IsExpanded { get; set; }

      #region Override Members

      protected override string GetXsdTypeName()
      {
         return "outputMessageFieldType";
      }

      protected override string GetElementName()
      {
         return ELEMENT_NAME;
      }

      #endregion

      #region EventHandler

      private void MessageFieldValueChanged(object sender, EventArgs e)
      {
         // Acts only when filling mode is 0 and the type item implements IFieldTypeItem; other
         // modes and other items are left alone.
         if ((_params["fillingmode"] as Param<int>).Value == 0 && FieldType.Item is IFieldTypeItem)
         {
            (FieldType.Item as IFieldTypeItem).CheckCuttingPattern();
         }
      }

      private void MessageFieldLengthValueChanged(object sender, EventArgs e)
      {
         // A Base64 pattern is measured in decoded bytes, any other pattern in characters.
         // Example: field length 2 with a pattern decoding to 4 bytes keeps the first 2 bytes,
         // re-encoded; a 5-character text pattern with length 3 keeps its first 3 characters.
         if (Base64StringExtension.IsBase64String((_params["fillingpattern"] as Param<string>).Value))
         {
            if ((_params["fieldlength"] as Param<int>).Value < Convert.FromBase64String((_params["fillingpattern"] as Param<string>).Value).Length)
            {
               var bytes = Convert.FromBase64String((_params["fillingpattern"] as Param<string>).Value);
               // Array.Resize drops trailing bytes; this branch runs only when the length is
               // smaller, so it never pads.
               Array.Resize(ref bytes, (_params["fieldlength"] as Param<int>).Value);
               (_params["fillingpattern"] as Param<string>).Value = Convert.ToBase64String(bytes);
            }
         }
         else if ((_params["fieldlength"] as Param<int>).Value < (_params["fillingpattern"] as Param<string>).Value.Length)
         {
            (_params["fillingpattern"] as Param<string>).Value = (_params["fillingpattern"] as Param<string>).Value.Substring(0, (_params["fieldlength"] as Param<int>).Value);
         }
      }

      #endregion
   }
}
