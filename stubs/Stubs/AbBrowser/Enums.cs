// Stand-in for the maker's browser library (AbBrowser): the browser enums that the pipe messages carry.
namespace AbBrowser.Core.Enums
{
    public enum BrowserType
    {
        None = 0,
        GoogleChrome
    }

    public enum BrowserAction
    {
        Anonymize,
        Deanonymize
    }
}
