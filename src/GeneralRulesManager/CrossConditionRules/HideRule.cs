using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.CrossConditionRules;
using DomainObjects.CrossConditionRules.CcrInterfaces;

namespace GeneralRulesManager.CrossConditionRules
{
    /// <summary>
    ///     Represents hide rule.
    /// </summary>
    public class HideRule : BaseRule, IHideRule
    {
        /// <summary>
        /// Default ovveriden constructor
        /// </summary>
        /// <param name="ownerParam"></param>
        public HideRule(IParam ownerParam)
        {
            OwnerParam = ownerParam;
        }

        /// <summary>
        ///     If affecting item fulfills condition, then affected items have to be hidden.
        /// </summary>
        /// <value>The Affecting.</value>
        public string Affecting
        {
            get;
            set;
        }

        /// <summary>
        ///     Sets path for affecting item.
        /// </summary>
        /// <value>
        ///     This method is used when affecting parameter is specified with path by corresponding XML-file.
        /// </value>
        public string AffectingPointer
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets affecting range.
        /// </summary>
        /// <value>
        ///     The affecting range.
        /// </value>
        public List<int> AffectingRange
        {
            get;
            set;
        }

        /// <summary>
        ///     Infield of rule: having IN or OUT value range.
        /// </summary>
        /// <value>The Operator.</value>
        public RangeOperators Operator
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets translation identifier.
        /// </summary>
        /// <value>
        /// The translation identifier.
        /// </value>
        public string TranslationId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance affects visibility only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance affects visibility only; otherwise, <c>false</c>.
        /// </value>
        public bool AffectsVisibilityOnly
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        ///     Checks, if affecting item fulfills hide rule.
        /// </summary>
        /// <param name="affecting">The affecting.</param>
        /// <returns></returns>
        public bool CheckRule(object affecting)
        {
            // For int params the value must be in the range list for IN, or absent from it for
            // OUT.
            if (affecting is IParam<int>)
            {
                return (Operator == RangeOperators.IN_VALUE_RANGE && AffectingRange.Contains((affecting as IParam<int>).Value)) ||
                (Operator == RangeOperators.OUT_VALUE_RANGE && !AffectingRange.Contains((affecting as IParam<int>).Value));
            }
            // For bool params only the first range entry counts, with 1 meaning true and anything
            // else meaning false. An empty range makes First() throw.
            if (affecting is IParam<bool>)
            {
                var firstAffectingValue = AffectingRange.First() == 1;
                return (Operator == RangeOperators.IN_VALUE_RANGE && (affecting as IParam<bool>).Value == firstAffectingValue) ||
                    (Operator == RangeOperators.OUT_VALUE_RANGE && !((affecting as IParam<bool>).Value == firstAffectingValue));
            }
            // A missing or other-typed affecting item never satisfies the rule, so the affected
            // params are shown or restored.
            return false;
        }

        /// <summary>
        /// Executes the specified current user.
        /// </summary>
        /// <param name="affectedParams">The affected parameters.</param>
        /// <param name="currentUser">The current user.</param>
        public void Execute(out IList<IParam> affectedParams, UserClassTypesEnum currentUser, XmlElement startNode = null)
        {
            var startElement = startNode ?? OwnerParam as XmlElement;
            affectedParams = new List<IParam>();
         
            var affecting = CCRUtilities.RetrieveItem(AffectingPointer, Affecting, startElement).FirstOrDefault();
            var ruleResult = CheckRule(affecting);

            var affecteditems = CCRUtilities.RetrieveItem(AffectedPointer, Affected, startElement);

            foreach (var item in affecteditems)
            {
                // Items that are not Param are skipped silently.
                var affectedItem = item as Param;
                if (affectedItem != null)
                {
                    if (ruleResult)
                    {
                        if (affectedItem.VisibilityState != VisibilityState.Not_visible)
                        {
                            // Hidden items are marked as changed by the rule, so that later
                            // showing can tell it apart.
                            affectedItem.VisibilityState = VisibilityState.Not_visible;
                            (affectedItem as ICcrVisibilityItem).IsChangedByCcr = true;
                            affectedParams.Add(affectedItem);
                        }
                    }
                    else if (affectedItem != null && affectedItem.UserVisibility.ContainsKey(currentUser) && affectedItem.UserVisibility[currentUser] == VisibilityState.Not_visible)
                    {
                        //Do nothing
                    }
                    else if (affectedItem != null && affectedItem.UserVisibility.ContainsKey(currentUser) && affectedItem.UserVisibility[currentUser] == VisibilityState.Disabled)
                    {
                        if (affectedItem.VisibilityState != VisibilityState.Disabled)
                        {
                            affectedItem.VisibilityState = VisibilityState.Disabled;
                            affectedParams.Add(affectedItem);
                        }
                    }
                    else
                    {
                        if (affectedItem.VisibilityState != VisibilityState.Enabled)
                        {
                            affectedItem.VisibilityState = VisibilityState.Enabled;
                            (affectedItem as ICcrVisibilityItem).IsChangedByCcr = false;
                            // The flag is cleared once the rule stops hiding the item.
                            affectedParams.Add(affectedItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Execute hide rule, thus observing value of one (the affecting) parameter and consider
        /// the value to hide others (the affected) params. 
        /// </summary>
        /// <param name="affectedParamsChanged">The affected params changed.</param>
        public override void Execute(out IList<IParam> affectedParamsChanged)
        {
            // Without a user class, the Engineer class is assumed.
            Execute(out affectedParamsChanged, currentUser: UserClassTypesEnum.InstallerExpert);
        }
    }
}
