/*
 * Holds one translation key with its project, namespace, file path, position, line and error text.
 * ToString returns Name.
 */
namespace TranslationManager
{
    public class Key
    {
        public string Name { get; set; }
        public Project Project { get; set; } 
        public string ProjectName
        {
            get
            {
                // Both project properties read Project without a null check, so Project must be
                // set first. The full name joins Name and DefaultNamespace with "  ,  ".
                return Project.Name;
            }
        }
        public string ProjectFullName
        {
            get
            {
                return Project.Name + "  ,  " + Project.DefaultNamespace;
            }
        }
        public string Namespace { get; set; }
        public string FilePath { get; set; }
        public int Position { get; set; }
        public int Line { get; set; }
        public string Error { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
