/*
 * Exposes the application's version number as a string.
 */
namespace QUAVIVIA.Core.Interfaces {

	public interface IAppVersionService {
		string VersionNumber { get; }
	}
}
