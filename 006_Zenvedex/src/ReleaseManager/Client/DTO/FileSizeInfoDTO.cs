/*
 * Plain property bag holding two long sizes, a drive name and two string forms, with no logic.
 */
namespace Zenvedex.ReleaseManager.Client.DTO
{
  public class FileSizeInfoDTO
  {
    public long FileSize { get; set; }
    public long DiskSize { get; set; }
    public string DriveName{ get; set; }
    public string ConvertedFileSize { get; set; }
    public string ConvertedDiskSize { get; set; }

  }
}
