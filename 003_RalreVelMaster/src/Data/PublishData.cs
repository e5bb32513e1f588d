/*
 * Pairs a file id with a publish name; the publish services take it when they add detail rows.
 */
using RalreVel.Master.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;

namespace RalreVel.Master.Data
{
    [TypeScript]
    public class PublishData
    {
        public long FileId { get; set; }
        public string PublishName { get; set; }
    }
}
