// Stand-in for the maker's common library (AbCommons): who the application is.
namespace AbCommons.Models
{
    public class AppInformation
    {
        public string CompanyName { get; }
        public string ProductName { get; }

        public AppInformation(string companyName, string productName)
        {
            CompanyName = companyName;
            ProductName = productName;
        }
    }
}
