/*
 * Project type registered as "InspectorWindow"; it carries no state of its own and forwards both
 * constructors to XProject.
 */
namespace CyraVia.SoldeVik
{
	[RegisterProjectType("InspectorWindow", "UI Icons/element-inspector-icon", true, ElementGroups.ALL_UI)]
	public class InspectorWindowProject : XProject, IProject, IElement
	{
		#region Constructors
		public InspectorWindowProject()
			: base()
		{
			

		}

		public InspectorWindowProject(XProjectSettings settings)
			: base(settings)
		{
			
		}
		#endregion
	}
}
