/*
 * Selectable target row for the view, where oid, colour preview and name are fixed at construction
 * and only IsSelected can change afterwards.
 */
using System;

namespace Selratia.Ui.LimitCreation.Models
{
    public class TargetUiModel
    {
        public string ColorPreview { get; }

        public string Name { get; }

        public Guid Oid { get; }

        public bool IsSelected { get; set; }

        public TargetUiModel(Guid oid, string colorPreview, bool selected, string name)
        {
            Oid = oid;
            ColorPreview = colorPreview;
            IsSelected = selected;
            Name = name;
        }
    }
}
