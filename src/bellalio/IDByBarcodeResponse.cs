/*
 * The food id FatSecret returns for a barcode arrives nested as food_id.value, and failures arrive
 * in the inherited error field.
 */
namespace bellalio
{
    public class IDByBarcodeResponse : FatSecretResponse
    {
        public IDByBarcodeResponse() 
        {
        }

        public Food_ID food_id { get; set; }

        public class Food_ID
        {
            public Food_ID() 
            {
            }

            public string value { get; set; }
        }
    }
}
