// Stand-in for Unity IAP's Product (UnityEngine.Purchasing), not the real library:
// only what the scripts read from a store answer (definition.id, receipt).
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }

        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public string receipt { get; }

        public Product(string id, string receipt)
        {
            definition = new ProductDefinition(id);
            this.receipt = receipt;
        }
    }
}
