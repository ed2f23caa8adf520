// Stand-in for EasyEditor's inspector attributes: markers only, as there is no editor.
using System;

namespace EasyEditor
{
	public class InspectorAttribute : Attribute
	{
		public string group;
	}

	public class ReadOnlyAttribute : Attribute
	{
	}

	public class VisibilityAttribute : Attribute
	{
		public VisibilityAttribute(string id, object value)
		{
		}
	}

	public class CommentAttribute : Attribute
	{
		public CommentAttribute(string comment)
		{
		}
	}
}
