/*
 * Special shell folder identifiers with explicit values; the member order does not follow the
 * numbers, so moving members is harmless, but changing a value points at a different folder.
 */
namespace ShellLib
{
    public enum ShellFolder
    {
        Desktop = 0,
        DesktopDirectory = 16,
        MyComputer = 17,
        MyDocuments = 5,
        MyPictures = 39,
        History = 34,
        Favorites = 6,
        Fonts = 20,
        ControlPanel = 3,
        TemporaryInternetFiles = 32,
        MyNetworkPlaces = 19,
        NetworkNeighborhood = 18,
        ProgramFiles = 38,
        RecentFiles = 8,
        StartMenu = 11,
        Windows = 36,
        Printers = 4,
        RecycleBin = 10,
        Cookies = 33,
        ApplicationData = 26,
        SendTo = 9,
        StartUp = 7
    }
}
