/*
 * Plain property holder for a trigger item context. SetName stores its argument as TranslationId,
 * which ItemName then returns. Key, HelpLink, AnalysisType and ParamId are simple settable values.
 */
using Common.Helpers;
using Common.Interfaces.DomainObjects;

namespace DomainObjects.Helpers
{
    public class InternalTriggerItemContext : IInternalTriggerItemContext
    {
        #region IKeyItem Members
        public int Key { get; set; }
        #endregion

        #region IParamId members

        /// <summary>
        /// ItemName is a read-only view of TranslationId, so setting either TranslationId or
        /// SetName changes it.
        /// </summary>
        public string ItemName
        {
            get { return TranslationId; }
        }

        public string HelpLink { get; set; }
        public object AnalysisType{ get; set; }

        public void SetName(string translationId)
        {
            TranslationId = translationId;
        }

        public string TranslationId { get; set; }
        public int ParamId { get; set; }
        public event ParamChangedEventHandler ParamChangedEvent;
        public event ObjectChangedEventHandler ObjectChangedEvent;

        #endregion
    }
}
