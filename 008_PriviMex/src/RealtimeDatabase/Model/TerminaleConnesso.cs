/*
 * One connected terminal of a session, plus a static parser that turns the terminali_connessi node
 * into a list of them.
 */
using System;
using System.Collections.Generic;
using PriviMex.Util;

namespace PriviMex.RealtimeDatabase.Model
{
	public class TerminaleConnesso
	{
		public TerminaleConnesso(long id_candidato, long connesso, String key)
		{
			IdCandidato = id_candidato;
			Connesso = connesso;
			Key = key;
		}

		public long IdCandidato { get; set; }
		public long Connesso { get; set; }
		public String Key { get; set; }

		public static List<TerminaleConnesso> SetTerminaliFromJSON(ParserJson terminaleJSon)
		{
			List<TerminaleConnesso> terminali = new List<TerminaleConnesso>();
			if (terminaleJSon != null && terminaleJSon.Exists())
			{
				// Key, candidate id and connection flag are read from each child's first sub-node,
				// not from the child itself. A null or non-existing node yields an empty list.
				foreach(var child in terminaleJSon.GetChildren())
				{
					String key = child.First().GetKey();
					long id_candidato = child.First().GetIntValue("id_candidato");
					long connesso = child.First().GetIntValue("connesso");

					TerminaleConnesso t = new TerminaleConnesso(id_candidato, connesso, key);
					terminali.Add(t);
				}
            }
            return terminali;
        }
    }
}
