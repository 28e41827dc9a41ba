// Stand-in for UnityEngine.Rendering (src only imports the namespace): SortingGroup keeps its sorting state.
namespace UnityEngine.Rendering
{
	public class SortingGroup : Behaviour
	{
		public SortingGroup()
		{
			sortingLayerName = "Default";
		}

		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
		public int sortingLayerID { get; set; }
	}
}
