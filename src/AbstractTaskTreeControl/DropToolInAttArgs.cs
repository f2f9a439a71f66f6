namespace AbstractTaskTreeControl
{
	using System;

	/// <summary>
	/// A tool dropped onto another item of the tool tree: the keys of the dropped tool and of its
	/// new parent.
	/// </summary>
	public class DropToolInAttArgs : EventArgs
	{
		public int ChildIptKay { get; set; }

		public int ParentIptKay { get; set; }
	}
}
