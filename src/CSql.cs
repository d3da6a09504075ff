using System;
using System.Collections;

namespace Mailer
{
	/// <summary>
	/// Builds a select: the select text, then " WHERE " and the where parts joined by " AND ".
	/// </summary>
	public class CSql
	{
		string select = "";
		ArrayList wheres = new ArrayList();

		public void AddSelect(string text)
		{
			select = text;
		}

		public void AddWhere(string text)
		{
			wheres.Add(text);
		}

		public string Get()
		{
			if (wheres.Count == 0)
				return select;
			return select + " WHERE " + string.Join(" AND ", (string[])wheres.ToArray(typeof(string)));
		}
	}
}
