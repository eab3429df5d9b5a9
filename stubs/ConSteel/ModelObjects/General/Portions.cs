// Stand-in for ConSteel's model portions and folders (ConSteel.ModelObjects.General.Portions), written from TeldaVel's callers.
using System.Collections.Generic;

namespace ConSteel.ModelObjects.General.Portions
{
    public interface IPortionFolderItem : IModelObject { }

    public enum FrameCornerType { NotSet, Diagonal, Box, BoxAndDiagonal }

    public class ModelPortion : ModelObject, IPortionFolderItem
    {
        List<IPortionFolderItem> items = new List<IPortionFolderItem>();
        public ModelPortion() => SetRefs(nameof(Items), () => items);
        public List<IPortionFolderItem> Items { get => items; set { items = value ?? new List<IPortionFolderItem>(); SetRefs(nameof(Items), () => items); } }
        public bool Visible { get; set; } = true;
        public FrameCornerType CornerType { get; set; }
    }

    public class PortionFolder : ModelObject, IPortionFolderItem
    {
        List<IPortionFolderItem> items = new List<IPortionFolderItem>();
        public PortionFolder() => SetRefs(nameof(Items), () => items);
        public List<IPortionFolderItem> Items { get => items; set { items = value ?? new List<IPortionFolderItem>(); SetRefs(nameof(Items), () => items); } }
        public bool IsVisible { get; set; } = true;
    }
}
