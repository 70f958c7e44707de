/*
 * Declares Manager with a ReadFile method that takes no input and returns nothing.
 */
namespace CDRViewer.Model
{
    class Manager
    {
        public void ReadFile()
        {
            
        }
    }
}
