/*
 * Book service contract. It searches and deletes books, inserts and updates book bundles, finds a
 * book by title and runs ProcessBook with an encoding and pattern. It also fills person names and
 * generates MP3 audio for given chapters or a whole book id, and returns one sentence's MP3 as an
 * MVC action result.
 */
using RalreVel.AI.Data;
using RalreVel.AI.Entity;
using RalreVel.AI.SearchCriteria;
using RalreVel.Core.Service;
using Microsoft.AspNetCore.Mvc;

namespace RalreVel.AI.Service
{
	public interface IAiBookService : IServiceBase<AiBookData, string, AiBookSearchCriteria>, IService
	{
		#region Base

		AiBookResultData FindBySearchCriteria(AiBookSearchCriteria criteria);
		void Deletes(string[] keys);

		#endregion

		AiBookEntity? FindByTitle(string title);
		AiBookData Insert(AiBookData data);
		AiBookData Update(AiBookData data);
		AiBookData ProcessBook(string key, string encoding, string pattern);
		void PackPersonNameByBookId(string bookId);
		void PackPersonName(AiChapterEntity[] chapters);
		void GenerateMp3(AiChapterEntity[] chapters);
		void GenerateMp3ByBookId(string bookId);
		IActionResult GetMp3Stream(AiSentenceViewEntity aiSentenceView);
	}
}
