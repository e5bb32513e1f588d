/*
 * Contract for the file store. It searches and prints file rows, saves an uploaded form file into
 * a named folder, and creates, updates, moves and deletes folders. It also reads the folder list
 * and the parent-child folder tree, and downloads a file by id, a preview or a combined file by
 * name. The download and print methods return object, so the response type is left to the
 * implementation.
 */
using RalreVel.AI.Data;
using RalreVel.AI.Entity;
using RalreVel.AI.SearchCriteria;
using RalreVel.Core.Service;
using Microsoft.AspNetCore.Http;

namespace RalreVel.AI.Service
{
	public interface IDmsFileService : IServiceBase<DmsFileEntity, int, DmsFileSearchCriteria>, IService
	{
		#region Base

		DmsFileResultData FindBySearchCriteria(DmsFileSearchCriteria criteria);
		#endregion

		object PrintBySearchCriteria(DmsFileSearchCriteria criteria);

		/// <summary>
		/// 上传文件
		/// </summary>
		DmsFileEntity PackUploadFile(IFormFile file, string folderName);

		/// <summary>
		/// 创建文件
		/// </summary>
		DmsFileEntity CreateDmsFile(DmsFileEntity dmsFile);

		string GetFolderName(string folderLocalName);

		/// <summary>
		/// 创建文件夹
		/// </summary>
		string CreateDmsFolder(DmsFileEntity dmsFile);

		DmsFileEntity UpdateDmsFolder(DmsFileEntity dmsFile);

		/// <summary>
		/// 移动文件夹
		/// </summary>
		void MoveDmsFolder(DmsFileEntity dmsFile);

		SelectOption[] FindDmsFolders();

		DmsFolderTreeData FindDmsFolderTreeData();
		/// <summary>
		/// 读取上传的曲目信息
		/// </summary>
		BookDmsFileViewEntity? UploadFile();
		object DownloadFile(int fileId);
		object DownloadFilePreview(DmsFileEntity dmsFile);

		object DownloadFileCombine(string fileName);

		DmsFileResultData FindDatasBySearchCriteria(DmsFileSearchCriteria criteria);

		void DeleteFolder(string folderName);
		int FindDmsFolderMapByFolderName(string folderName);
		string FindFolderNameParentByFolderName(string folderName);
	}
}
