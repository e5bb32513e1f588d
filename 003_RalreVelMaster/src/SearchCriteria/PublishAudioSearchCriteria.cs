/*
 * Declares audio-publish search criteria that add no fields to the base class.
 */
using RalreVel.Core.Service;
using System.ComponentModel.DataAnnotations;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.SearchCriteria;

[TypeScript]
public class PublishAudioSearchCriteria : AbstractSearchCriteria
{
}
