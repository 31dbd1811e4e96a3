/*
 * Builds an observable collection of T from a folder tree: Construct starts a fresh collection and
 * walks the root, and each leaf folder becomes a new T initialised from it. AddItem relies on
 * Construct having created the collection.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace ScanControllerEmulator.ViewModels
{
    public class ConfigurationFactory<T> : ConfigurationFactoryRoot where T : Configuration, new()
    {
        private ObservableCollection<T> collection = null;

        // Walk is in the parent class

        public override void AddItem(DirectoryInfo directoryInfo)
        {
            var item = new T();
            item.Init(directoryInfo);
            collection.Add(item);
        }

        public ObservableCollection<T> Construct(string root)
        {
            collection = new ObservableCollection<T>();
            base.Walk(root);
            return collection;
        }
    }
}
