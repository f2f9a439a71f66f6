using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace Managers.Commands
{
	/// <summary>
	/// Base class for all Managers commands.
	/// </summary>
	public abstract class BaseCommand : ICommand, IDisposable
	{
		protected Managers _managers;

		/// <summary>
		/// Base constructor.
		/// </summary>
		protected BaseCommand()
		{
			this._managers = this.getManagers();

			if (this._managers == null)
			{
				throw new NotImplementedException();
			}

			// Starts disabled if another command is already running when this one is created.
			this.CanIExecute = this._managers.CommandsManager.CurrentExecutingCommand == null;

			this._managers.CommandsManager.CurrentExecutingCommandChanged += new Action<BaseCommand>(OnCurrentExecutingCommandChanged);
			this.fireCanExecuteChangedEvent();
		}

		/// <summary>
		/// Starts with a no-op handler so the invocation list is never empty and adding or removing
		/// subscribers needs no null checks.
		/// </summary>
		private EventHandler CanExecuteChangedHandlers = new EventHandler((x, y) => { return; });
		public event EventHandler CanExecuteChanged
		{
			add
			{
				EventHandler temp;
				EventHandler oldValue;
				EventHandler newValue;
				temp = this.CanExecuteChangedHandlers;
				// Lock-free add: retries Combine until CompareExchange confirms that no other
				// thread changed the list in between.
				do
				{
					oldValue = temp;
					newValue = (EventHandler)Delegate.Combine(oldValue, value);
					temp = Interlocked.CompareExchange(ref this.CanExecuteChangedHandlers, newValue, oldValue);
				} while (!object.ReferenceEquals(temp, oldValue));
			}
			remove
			{
				EventHandler temp;
				EventHandler oldValue;
				EventHandler newValue;
				temp = this.CanExecuteChangedHandlers;
				// Same compare-and-swap loop as add, using Remove.
				do
				{
					oldValue = temp;
					newValue = (EventHandler)Delegate.Remove(oldValue, value);
					temp = Interlocked.CompareExchange(ref this.CanExecuteChangedHandlers, newValue, oldValue);
				} while (!object.ReferenceEquals(temp, oldValue));
			}
		}

		/// <summary>
		/// Runs the command logic; called by the <see cref="CommandsManager"/>.
		/// </summary>
		internal void RealExecute(object parameter)
		{
			customExecute(parameter);
		}

		/// <summary>
		/// Queues the command on CommandsManager rather than running it, so this returns before
		/// customExecute runs.
		/// </summary>
		public void Execute(object parameter)
		{
			this._managers.CommandsManager.Execute(this, parameter);
		}

		/// <summary>
		/// Defines the method that determines whether the command can execute in its current state.
		/// </summary>
		/// <param name="parameter"> Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
		/// <returns>True if this command can be executed; otherwise, false.</returns>
		public bool CanExecute(object parameter)
		{
			// Returns false whenever another command is running, before any subclass rule is
			// consulted.
			if (!this.CanIExecute)
			{
				return false;
			}

			return this.customCanExecute(parameter);
		}

		/// <summary>
		/// This is the method that each command class overrides to define
		/// the command logic.
		/// </summary>
		/// <param name="parameter">
		/// Parameter <paramref name="parameter"/> is unused here.
		/// </param>
		protected virtual void customExecute(object parameter)
		{
		}

		/// <summary>
		/// Method to implement to determine if a command can execute.
		/// </summary>
		/// <param name="parameter"></param>
		protected virtual bool customCanExecute(object parameter)
		{
			if (!this.CanIExecute)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// This method has to be overridden by concrete classes in order to  correctly
		/// dispose all the private members.
		/// </summary>
		protected virtual void customDispose()
		{
			this.concreteClassCustomDispose();
			// Unsubscribing works with a new delegate because delegates with the same target and
			// method compare equal.
			_managers.CommandsManager.CurrentExecutingCommandChanged -= new Action<BaseCommand>(OnCurrentExecutingCommandChanged);
		}

		/// <summary>
		/// This method somehow emulates the concepts of an abstract static method.
		/// This method has to return an instance of a statically initialized <see cref="Managers"/>.
		/// </summary>
		/// <returns>The statically initialized <see cref="Managers"/>.</returns>
		protected abstract Managers getManagers();

		/// <summary>
		/// This method has to be overridden by concrete classes in order to do
		/// an additional dispose in addition to the one defined in this class.
		/// </summary>
		protected abstract void concreteClassCustomDispose();

		/// <summary>
		/// Fires the Can Execute Changed event.
		/// </summary>
		protected void fireCanExecuteChangedEvent()
		{
			// NOTE: since we now dispatch all Managers commands calls on an async thread,
			//		the UI needs to get update correctly and so it needs to run within the 
			//		UI thread via the Dispatcher.
			if (Application.Current != null)
			{
				// Raised through the dispatcher because this can be called from worker threads,
				// and WPF handlers must run on the UI thread.
				Application.Current.Dispatcher.BeginInvoke(new Action(() =>
					{
						if (this.CanExecuteChangedHandlers != null)
						{
							foreach (object handler in this.CanExecuteChangedHandlers.GetInvocationList())
							{
								EventHandler currentHandler = (EventHandler)handler;
								currentHandler(this, EventArgs.Empty);
							}
						}
					}));
			}
		}

		/// <summary>
		/// Gets a message that describes the current executing command
		/// </summary>
		/// <returns>A string with the message, null to use the command short description</returns>
		public virtual string GetExecutionMessage()
		{
			return null;
		}

		#region Event Handlers

		/// <summary>
		/// Handler used to check commands availability
		/// </summary>
		/// <param name="obj"></param>
		private void OnCurrentExecutingCommandChanged(BaseCommand obj)
		{
			// Only a null command, meaning nothing is running, enables commands again.
			if (obj == null)
			{
				this.CanIExecute = true;
			}
			else
			{
				this.CanIExecute = false;
			}

			this.fireCanExecuteChangedEvent();
		}

		#endregion


		#region IDisposable Members

		public void Dispose()
		{
			this.customDispose();
		}

		#endregion

		#region Properties

		protected bool CanIExecute { get; set; }

		#endregion
	}
}
