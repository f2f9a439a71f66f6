/*
 * Declares the contract for a rules manager that validates parameter and object changes and
 * reports each outcome through events. A factory builds it from a UserManager and Diagnostics.
 * SubscribeRootDomainObject attaches it to a root domain object, returns a Boolean, and hands back
 * through an out parameter the first-level and user cross-condition rules, grouped by parameter.
 */
using System;
using System.Collections.Generic;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.CrossConditionRules;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects;

namespace Managers
{
	public interface IGeneralRulesManager
	{
		event Action<IParam, ParamChangedValidationResultEnum> ParamChangedValidationCompleted;
		/// <summary>
		/// The delegate type leaves the two Boolean arguments unnamed, so their meaning is fixed
		/// only by the code that raises the event.
		/// </summary>
		event Action<Boolean, Boolean, ObjectChangedValidationResultEnum> ObjectChangedValidationCompleted;

		Boolean SubscribeRootDomainObject(IDomainObjectBase job, out IRulesExecutionInfo rulesExecutionInfo);
	}

    public interface IGeneralRulesManagerFactory
    {
        IGeneralRulesManager CreateNewGeneralRulesManager(UserManager userManager, Diagnostics diagnostics);
    }

	public enum ObjectChangedValidationResultEnum
	{
		ValidationOk,
		ValidationFailed
	}

	public enum ParamChangedValidationResultEnum
	{
		ValidationOk,
		ValidationOkJobChanged,
		ValidationFailed
	}

    public interface IRulesExecutionInfo
    {
        IDictionary<IParam, IList<ICrossConditionRule>> ExecutedFirstLevelRules { get; }
        IDictionary<IParam, IList<ICrossConditionRule>> ExecutedUserRules { get; }
    }
}
