/*
 * Maps resource namespaces to the projects that own their string resources. A fixed table lists
 * each known project with its name, default namespace, relative source path and whether it holds
 * resources. Lookups scan a project array in order and return the first resource-holding project
 * whose default namespace ends with the requested text, and they throw when none does. A key with
 * no namespace of its own is resolved through its owning project's default namespace, and any
 * failure there is rethrown with the key and project names attached.
 */
namespace TranslationManager {
	using System;
    
    public class Project
    {
        #region Members 

        /// <summary>
        /// Order matters because lookups return the first match. Projects without resources, such
        /// as the Forms companions, reuse the default namespace of their core project, so a lookup
        /// for that namespace skips them and lands on the core entry. For example,
        /// BrireVel.Module.ERP declares "BrireVel.Module.Office" with no resources, so a lookup for
        /// that namespace passes over it and returns BrireVel.Module.Office.
        /// </summary>
        private static Project[] _knownProjects = new Project[]
        {
#region Known projects
            // Core
            new Project()
            {
                // Name is used as the assembly name and type prefix when resources are loaded at
                // runtime, while DefaultNamespace is what lookups compare against; the two differ
                // for entries such as BrireVel.Module.ERP. Path is relative and climbs six
                // directory levels.
                Name = "BrireVel.Common",
                DefaultNamespace = "BrireVel.Common",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.Common",               
            },
            new Project()
            {
                Name = "BrireVel.Data",
                DefaultNamespace = "BrireVel.Data",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.Data",               
            },
            new Project()
            {
                Name = "BrireVel.License",
                DefaultNamespace = "BrireVel.License",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.License",               
            },
            new Project()
            {
                Name = "BrireVel.ObjectRelational",
                DefaultNamespace = "BrireVel.ObjectRelational",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.ObjectRelational",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Base",
                DefaultNamespace = "BrireVel.Module.Base",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.Module.Base",               
            },
            new Project()
            {
                Name = "BrireVel.Module.ERP",
                DefaultNamespace = "BrireVel.Module.Office",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.Module.ERP",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Imaging",
                DefaultNamespace = "BrireVel.Module.Imaging",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.Module.Imaging",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Medical",
                DefaultNamespace = "BrireVel.Module.Medical",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.Module.Medical",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Office",
                DefaultNamespace = "BrireVel.Module.Office",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.Module.Office",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Communication",
                DefaultNamespace = "BrireVel.Module.Communication",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.Module.Communication",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Forms",
                DefaultNamespace = "BrireVel.Module.Forms",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.Module.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Messaging",
                DefaultNamespace = "BrireVel.Module.Messaging",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Core\BrireVel.Module.Messaging",               
            },

            // Forms
            new Project()
            {
                Name = "BrireVel.Application.CRM",
                DefaultNamespace = "BrireVel.Application.CRM",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Application.CRM",               
            },
            new Project()
            {
                Name = "BrireVel.Application.PatientManager",
                DefaultNamespace = "BrireVel.Application.PatientManager",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Application.PatientManager",               
            },
            new Project()
            {
                Name = "BrireVel.Application.VORG",
                DefaultNamespace = "BrireVel.Application.VORG",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Application.VORG",               
            },
            new Project()
            {
                Name = "BrireVel.Common.Forms",
                DefaultNamespace = "BrireVel.Common",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Common.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.Console",
                DefaultNamespace = "BrireVel.Console",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Console",               
            },
            new Project()
            {
                Name = "BrireVel.Controls",
                DefaultNamespace = "BrireVel.Controls",
                ContainsResources = true,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Controls",               
            },
            new Project()
            {
                Name = "BrireVel.Data.Forms",
                DefaultNamespace = "BrireVel.Data",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Data.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Base.Forms",
                DefaultNamespace = "BrireVel.Module.Base",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Module.Base.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.Module.ERP.Forms",
                DefaultNamespace = "BrireVel.Module.Office",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Module.ERP.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Imaging.Forms",
                DefaultNamespace = "BrireVel.Module.Imaging",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Module.Imaging.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Medical.Forms",
                DefaultNamespace = "BrireVel.Module.Medical",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Module.Medical.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Office.Forms",
                DefaultNamespace = "BrireVel.Module.Office",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Module.Office.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Communication.Forms",
                DefaultNamespace = "BrireVel.Module.Communication",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Module.Communication.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Forms.Forms",
                DefaultNamespace = "BrireVel.Module.Forms",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Module.Forms.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.Module.Messaging.Forms",
                DefaultNamespace = "BrireVel.Module.Messaging",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Module.Messaging.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.ObjectRelational.Forms",
                DefaultNamespace = "BrireVel.ObjectRelational",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.ObjectRelational.Forms",               
            },
            new Project()
            {
                Name = "BrireVel.Plugins.Common",
                DefaultNamespace = "BrireVel.Plugins.Common",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Plugins.Common",               
            },
            new Project()
            {
                Name = "BrireVel.Plugins.Medical",
                DefaultNamespace = "BrireVel.Plugins.Medical",
                ContainsResources = false,
                Path = @"..\..\..\..\..\..\Projects4\Forms\BrireVel.Plugins.Medical",               
            },
#endregion
        };
        

        #endregion

        #region Properties
        
        /// <summary>
        /// Passed to assembly loading, used to build the "&lt;Name&gt;.StringResources" type name,
        /// and returned by ToString.
        /// </summary>
        public string      Name               { get; set; }
        /// <summary>
        /// Relative source location of the project; the lookups here never read it.
        /// </summary>
        public string      Path               { get; set; }
        /// <summary>
        /// Compared by suffix against the requested namespace. Several entries share a value, so
        /// only ContainsResources and table order decide which of them is returned.
        /// </summary>
        public string      DefaultNamespace   { get; set; }

        /// <summary>
        /// Entries with false are never returned by a lookup, even when their namespace matches
        /// exactly.
        /// </summary>
        public bool        ContainsResources  { get; set; }

        /// <summary>
        /// Shows the project name, for example when a project appears in a list.
        /// </summary>
        public override string ToString()      { return this.Name; }

        #endregion

        #region Static members
        
        /// <summary>
        /// Returns the project containing resources corresponding to specified key.
        /// </summary>
        /// <param name="key">Key to search for.</param>
        /// <param name="projects">Projects to look in for namepace.</param>
        /// <returns>Project containing resources corresponding to specified key.</returns>
        public static Project GetResourceProjectByKey(Key key, Project[] projects)
        {
            // Both branches share one handler, so an unknown namespace or a null Namespace
            // surfaces as an ApplicationException that names the key.
            try
            {
                // Only an exactly empty Namespace falls back. A null Namespace takes the other
                // branch, where EndsWith(null) throws ArgumentNullException, which is then
                // wrapped.
                if (key.Namespace == string.Empty)
                {
                    // The key's own project supplies the namespace. With the known table, a key
                    // from BrireVel.Module.Medical.Forms that has no namespace resolves through
                    // "BrireVel.Module.Medical" to the BrireVel.Module.Medical project.
                    return GetResourceProjectByNamespace(key.Project.DefaultNamespace, projects);
                }
                return GetResourceProjectByNamespace(key.Namespace, projects);
            }
            catch (Exception e)
            {
                // The original exception is kept as the inner exception; the message carries only
                // the key name and its project name.
                throw new ApplicationException(string.Format("Failed to get the namespace for Key={0},Project={1}", key.Name, key.Project.Name), e);
            }                       
        }

        /// <summary>
        /// Returns the project containing resources corresponding to specified namespace.
        /// </summary>
        /// <param name="nameSpace">Namespace to search for.</param>
        /// <returns>Project containing resources corresponding to specified namespace.</returns>
        public static Project GetResourceProjectByNamespace(string nameSpace)
        {
            // Searches the built-in table and throws rather than returning null when nothing
            // matches.
            return GetResourceProjectByNamespace(nameSpace, KnownProjects);
        }
        
        /// <summary>
        /// Returns the project containing resources corresponding to specified namespace.
        /// </summary>
        /// <param name="nameSpace">Namespace to search for.</param>
        /// <param name="projects">Projects to look in for namepace.</param>
        /// <returns>Project containing resources corresponding to specified namespace.</returns>
        public static Project GetResourceProjectByNamespace(string nameSpace, Project[] projects)
        {            
            // Scanning follows array order. For nameSpace "Forms", every earlier entry either
            // lacks resources or ends differently, so BrireVel.Module.Forms is returned.
            // "BrireVel.Module.Office" skips BrireVel.Module.ERP, which has the same default
            // namespace but no resources.
            foreach(Project project in projects)
            {
                // EndsWith means a short name such as "Common" matches "BrireVel.Common", but it
                // also matches any other namespace ending that way; an empty nameSpace matches the
                // first resource project.
                if (project.ContainsResources && project.DefaultNamespace.EndsWith(nameSpace))
                {
                    // The first match wins, and later entries are never checked.
                    return project;
                }
            }
            // Reached for an empty array or when no resource project matches, so callers get an
            // exception and never null.
            throw new ApplicationException("Unknown resource namespace: " + nameSpace);                       
        }


        /// <summary>
        /// Returns the static array itself, so every caller shares it and a change to an element is
        /// seen by all later lookups.
        /// </summary>
        public static Project[] KnownProjects
        {
            get
            {
                return _knownProjects;
            }
        }

        #endregion        
    }
}
