/*
 * Holds an encoding name and a pattern, both starting as empty strings rather than null.
 */
using RalreVel.AI.Entity;
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.AI.Data
{
	public class AiBookProcessData
	{
		public string Encoding { get; set; } = string.Empty;
		public string Pattern { get; set; } = string.Empty;
	}
}
