/*
 * Project type registered as "EditorWindow" with a gear icon; it adds no state and only forwards
 * both constructors to XProject.
 */
using CyraVia.XGUI.Utilities;

namespace CyraVia.SoldeVik
{
	[RegisterProjectType("EditorWindow", "UI Icons/gear-icon", true, ElementGroups.ALL_UI)]
	public class EditorWindowProject : XProject, IProject, IElement
	{

		#region Constructors
		public EditorWindowProject()
			: base()
		{
			

		}

		public EditorWindowProject(XProjectSettings settings)
			: base(settings)
		{
			
		}
		#endregion

	}
}
