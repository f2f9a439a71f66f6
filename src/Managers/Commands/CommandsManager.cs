/*
 * Runs commands one at a time in the background. Execute queues a delegate that waits on this
 * instance's monitor until no command is current. It then marks its command current, which raises
 * CurrentExecutingCommandChanged so every command disables itself, and starts the command
 * asynchronously. The completion callback clears the current command and wakes the waiting
 * delegates.
 */
using System;
using System.Threading;
using Utilities;

namespace Managers.Commands
{
	public class CommandsManager
	{
		private BaseCommand _currentExecutingCommand;
		private UserTaskManager _userTaskManager;

		#region Constructor
		public CommandsManager(UserTaskManager userTaskManager)
		{
			this._userTaskManager = userTaskManager;
			this.CurrentExecutingCommand = null;
		}

		#endregion

		#region Events

		public event Action<BaseCommand> CurrentExecutingCommandChanged;

		#endregion

		#region Methods

		public void Execute(BaseCommand command, object parameter)
		{
			Action a = () =>
			{
				lock (this)
				{
					// Monitor.Wait releases the lock while waiting. After PulseAll every waiter
					// wakes, but the first to take the lock sets a new command, so the rest see
					// non-null and wait again; waiting commands have no guaranteed order.
					while (this.CurrentExecutingCommand != null)
					{
						Monitor.Wait(this);
					}

					this.CurrentExecutingCommand = command;

					Action runCommand = () =>
					{
						command.RealExecute(parameter);
					};

					// The lock is released as soon as this starts, so the command runs without
					// holding it.
					runCommand.BeginInvoke(
					new AsyncCallback(callback),
					null);
				}
			};

			a.BeginInvoke(null, null);
		}


		#endregion


		#region Properties

		internal BaseCommand CurrentExecutingCommand
		{
			get
			{
				lock (this)
				{
					return this._currentExecutingCommand;
				}
			}
			set
			{
				lock (this)
				{
					this._currentExecutingCommand = value;
					DelegatesUtilities.InvokeSyncOnInvocationList(this.CurrentExecutingCommandChanged, value);
				}
			}
		}


		#endregion
		/// <summary>
		/// Clearing to null raises the change event with null, which re-enables commands. PulseAll
		/// then lets one queued Execute proceed.
		/// </summary>
		private void callback(IAsyncResult ar)
		{
			lock (this)
			{
				this.CurrentExecutingCommand = null;
				Monitor.PulseAll(this);
			}
		}
	}
}
