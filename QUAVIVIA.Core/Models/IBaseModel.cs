/*
 * Shared model shape: an id and parent id, plus name, display name, key and value strings.
 */
namespace QUAVIVIA.Core.Models {

	public interface IBaseModel {
		int Id { set; get; }
		int ParentId { set; get; }
		string Name { set; get; }
		string DisplayName { set; get; }
		string Key { set; get; }
		string Value { set; get; }
	}
}
