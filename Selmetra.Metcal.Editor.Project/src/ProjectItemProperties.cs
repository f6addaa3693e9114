/*
 * A plain data holder pairing a project name with a relative path; both auto-properties start as
 * null and accept any value.
 */
namespace Selmetra.Metcal.Editor.Project
{
    public class ProjectItemProperties
    {
        #region Constructors

        public ProjectItemProperties()
        {}

        #endregion

        #region Properties

        public string ProjectName
        {
            get;
            set;
        }

        public string RelativePath
        {
            get;
            set;
        }

        #endregion
    }
}
