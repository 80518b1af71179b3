// Plain stand-in for the maker's engine (AntiBrowserSpyLibrary): the event delegates that the program uses.
using System.Collections.Generic;
using AntiBrowserSpyLibrary.Models;

namespace AntiBrowserSpyLibrary.Utils.Delegates
{
    public delegate void DefaultDelegate(object sender);

    public delegate void IntChangedDelegate(object sender, int oldValue, int newValue);

    public delegate void BoolChangedDelegate(object sender, bool oldValue, bool newValue);

    public delegate void CleaningResultChangedDelegate(object sender, CleaningResult oldValue, CleaningResult newValue);

    public delegate void ProfilesChangedDelegate(object sender, List<BrowserProfile> addedProfiles, List<BrowserProfile> removedProfiles);

    public delegate void DescriptionDelegate(object sender, string title, string description, bool defaultValue);
}
