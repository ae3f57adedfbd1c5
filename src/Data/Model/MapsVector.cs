namespace DalvaVan.Ccure.MapsVectorExporter.Data.Model
{
    /// <summary>
    /// A vector map as stored in the database. The list box shows it by its Name.
    /// </summary>
    public class MapsVector
    {
        public string Name { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
