/*
 * Decides whether target params are enabled by testing one source param's value against a list of
 * allowed values. CheckRule tests an int param for membership in AffectingRange, or compares a
 * bool param with whether the range's first value is 1. IN_VALUE_RANGE makes a match pass, and
 * OUT_VALUE_RANGE makes a miss pass. Execute finds the source and the targets through
 * CCRUtilities.RetrieveItem from a start node and runs CheckRule. It then updates the
 * VisibilityState of each target that is a Param and reports only those whose state changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BaseInterfaces.CrossConditionRules;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.CrossConditionRules.CcrInterfaces;

namespace DomainObjects.CrossConditionRules
{
    public class EnableRule : BaseRule, IEnableRule
    {
        public EnableRule(IParam ownerParam)
        {
            OwnerParam = ownerParam;
        }

        public string Affecting { get; set; }

        public string AffectingPointer { get; set; }

        public List<int> AffectingRange { get; set; }

        public RangeOperators Operator { get; set; }

        public string TranslationId { get; set; }

        /// <summary>
        /// Runs as the installer-basic user and passes no start node, so the main overload falls
        /// back to OwnerParam.
        /// </summary>
        public override void Execute(out IList<IParam> affectedParamsChanged)
        {
            Execute(out affectedParamsChanged, UserClassTypesEnum.InstallerBasic, null);
        }

        public bool AffectsVisibilityOnly
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Anything that is neither an int nor a bool param fails the rule, including null when no
        /// source element was found. Example: with range {2, 3} and IN_VALUE_RANGE, value 3 passes
        /// and 5 fails; OUT_VALUE_RANGE reverses both.
        /// </summary>
        public bool CheckRule(object affecting)
        {
            if (affecting is IParam<int>)
            {
                return (Operator == RangeOperators.IN_VALUE_RANGE && AffectingRange.Contains((affecting as IParam<int>).Value))
                    || (Operator == RangeOperators.OUT_VALUE_RANGE && !AffectingRange.Contains((affecting as IParam<int>).Value));
            }
            else if (affecting is IParam<bool>)
            {
                // Only the first range value counts for a bool param: {1} tests for true and any
                // other first value tests for false. The range must hold at least one value, or
                // First throws.
                bool testValue = AffectingRange.First() == 1;

                return (Operator == RangeOperators.IN_VALUE_RANGE && ((affecting as IParam<bool>).Value == testValue))
                    || (Operator == RangeOperators.OUT_VALUE_RANGE && !((affecting as IParam<bool>).Value == testValue));
            }
            else
            {
                return false;
            }
        }

        public void Execute(out IList<IParam> affectedParams, UserClassTypesEnum currentUser, XmlElement startNode = null)
        {
            // A given startNode replaces the owner param as the base for both lookups below.
            XmlElement affectingNode = startNode ?? (OwnerParam as XmlElement);
            affectedParams = new List<IParam>();

            // Only the first matching element is tested; later matches are ignored.
            XmlElement affecting = CCRUtilities.RetrieveItem(AffectingPointer, Affecting, affectingNode).FirstOrDefault();
            bool testResult = CheckRule(affecting);
            var retrieved = CCRUtilities.RetrieveItem(AffectedPointer, Affected, affectingNode);

            foreach (XmlElement param in retrieved)
            {
                Param paramInstance = param as Param;
                if (paramInstance != null)
                {
                    // Action when false:
                    if (!testResult)
                    {
                        // A failed test disables each Param target, whatever the user's visibility
                        // entries say; a target that is already disabled is not reported.
                        if (paramInstance.VisibilityState != VisibilityState.Disabled)
                        {
                            paramInstance.VisibilityState = VisibilityState.Disabled;
                            affectedParams.Add(paramInstance);
                        }
                    }
                    else
                    {
                        // On a passing test, a target that the current user's visibility map marks
                        // Disabled is left as it is and not reported.
                        if ((paramInstance != null) && ((IUserVisibilityItem)paramInstance).UserVisibility.ContainsKey(currentUser) && (((IUserVisibilityItem)paramInstance).UserVisibility[currentUser] == VisibilityState.Disabled))
                        {
                            continue;
                        }

                        // A passing test raises a target no further than the user's own
                        // Not_visible entry; with no entry for the user, the target becomes
                        // Enabled.
                        if ((paramInstance != null) && ((IUserVisibilityItem)paramInstance).UserVisibility.ContainsKey(currentUser) && (((IUserVisibilityItem)paramInstance).UserVisibility[currentUser] == VisibilityState.Not_visible))
                        {
                            if (paramInstance.VisibilityState != VisibilityState.Not_visible)
                            {
                                paramInstance.VisibilityState = VisibilityState.Not_visible;
                                affectedParams.Add(paramInstance);
                            }
                        }
                        else
                        {
                            if (paramInstance.VisibilityState != VisibilityState.Enabled)
                            {
                                paramInstance.VisibilityState = VisibilityState.Enabled;
                                affectedParams.Add(paramInstance);
                            }
                        }
                    }
                }
            }
        }
    }
}
