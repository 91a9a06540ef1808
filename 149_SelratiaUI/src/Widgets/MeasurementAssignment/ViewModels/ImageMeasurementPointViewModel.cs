/*
 * Tracks which image is shown for a target and which of its measurement points are listed and
 * highlighted. Initialize stores the images and a map from target id to points, selects the image
 * covering the given target, and takes that target's first point as the selected one. Setting
 * SelectedImage rebuilds AllMeasurementPointsForImage from the image's Ids and rechecks whether
 * the selected point lies on it. ChangeSelectedImageCommand switches images by Oid.
 */
#nullable enable
using Selratia.Ui.Widgets.MeasurementAssignment.Models;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Widgets.MeasurementAssignment.ViewModels;

public class ImageMeasurementPointViewModel:ColibriViewModel
{
    List<ImageModel> imageModels = new();
    public List<ImageModel> ImageModels
    {
        get => imageModels;
        set => this.SetValue(ref imageModels, value);
    }
    /// <summary>
    /// Maps a target id to its points. It must be set before SelectedImage gets a non-null value,
    /// because the setter reads it.
    /// </summary>
    Dictionary<int, List<MeasurementPointModel>> PointsDictionary { get; set; }
    bool imageHasSelectedMeasurementPoint;
    public bool ImageHasSelectedMeasurementPoint
    {
        get => imageHasSelectedMeasurementPoint;
        set => this.SetValue(ref imageHasSelectedMeasurementPoint, value);
    }
    ImageModel? selectedImage;
    public ImageModel? SelectedImage
    {
        get => selectedImage;
        // A non-null image rebuilds the point list and the selected-point flag. A null image only
        // clears HasImage and keeps the previous point list.
        set
        {
            this.SetValue(ref selectedImage, value);
            if(SelectedImage != null)
            {
                HasImage = true;
                UpdateMeasurementPointsForImage();
                SetImageHasSelectedMeasurementPoint();
                return;
            }
            HasImage = false;
        }
    }

    bool hasImage;
    public bool HasImage
    {
        get => hasImage;
        set => this.SetValue(ref hasImage, value);
    }

    /// <summary>
    /// -1 means no point is selected; UpdateSelectedMeasurementPoint falls back to it when a
    /// target's list is empty.
    /// </summary>
    private int selectedMeasurementPointId = -1;

    public int SelectedMeasurementPointId
    {
        get => selectedMeasurementPointId;
        set => this.SetValue(ref selectedMeasurementPointId, value);
    }

    List<MeasurementPointModel>? allMeasurementPointsForImage;

    public List<MeasurementPointModel>? AllMeasurementPointsForImage
    {
        get => allMeasurementPointsForImage;
        set=> this.SetValue(ref allMeasurementPointsForImage, value);
    }

    public ImageMeasurementPointViewModel()
    {
            
    }
    public void Initialize(Dictionary<int,List<MeasurementPointModel>> pointsDict, List<ImageModel> imageModels, int selectedTargetId)
    {
        ImageModels = imageModels;
        AllMeasurementPointsForImage = new List<MeasurementPointModel>();
        // Assigned before SetSelectedImage, since selecting an image reads this map.
        PointsDictionary = pointsDict;
        // With no images, nothing is selected and SelectedImage keeps its current value.
        if (ImageModels.Any())
        {
            SetSelectedImage(selectedTargetId);
            UpdateSelectedMeasurementPoint(selectedTargetId);
            // Rerun here because the SelectedImage setter checked the flag before
            // UpdateSelectedMeasurementPoint changed the selected id.
            SetImageHasSelectedMeasurementPoint();
            OnPropertyChanged(nameof(SelectedImage));
        }
    }

    public void UpdateMeasurementPointsForImage()
    {
        // Ids without an entry or with a null list are skipped. For example, Ids [3, 5] with 3
        // mapped to [p1, p2] and 5 unmapped gives [p1, p2]. SelectedImage must be non-null here.
        AllMeasurementPointsForImage = SelectedImage!.Ids
            .Where(id => PointsDictionary.TryGetValue(id, out var list) && list != null)
            .SelectMany(id => PointsDictionary[id]).ToList();
    }

    public void SetSelectedImage(Guid oid)
    {
        // An Oid with no matching image sets SelectedImage to null, which sets HasImage to false.
        SelectedImage = ImageModels.FirstOrDefault(i => i.Oid == oid);
        OnPropertyChanged(nameof(SelectedImage));
    }

    public void SetImageHasSelectedMeasurementPoint()
    {
        // False when there is no image or none of the image's points has the selected id.
        ImageHasSelectedMeasurementPoint = SelectedImage != null && AllMeasurementPointsForImage?.Any(p => p.Id == SelectedMeasurementPointId) == true;
        OnPropertyChanged(nameof(ImageHasSelectedMeasurementPoint));
    }

    public ImageModel? GetImageData(int targetId)
    {
        // A negative id skips the search. Otherwise the first image whose Ids contain the target
        // wins, and the first image is the fallback. For example, images A{1,2} and B{7}: target 7
        // gives B, while target 9 or -1 gives A. With no images the result is null.
        if (targetId >= 0)
        {
            var imageData = ImageModels.FirstOrDefault(i => i.Ids.Contains(targetId));
            if(imageData !=null)
                return imageData;
        }

        return ImageModels.FirstOrDefault();
    }

    public void UpdateSelectedMeasurementPoint(int targetId)
    {
        // An unmapped target leaves the selected id unchanged, and an empty list sets it to -1.
        PointsDictionary.TryGetValue(targetId, out var pointsList);
        if (pointsList != null)
        {
            SelectedMeasurementPointId = pointsList.FirstOrDefault()?.Id ?? -1;
            OnPropertyChanged(nameof(SelectedMeasurementPointId));
        }
    }

    public void SetSelectedImage(int targetId)
    {
        SelectedImage = GetImageData(targetId);
        OnPropertyChanged(nameof(SelectedImage));
    }

    [RamphastosCommand]
    public void ChangeSelectedImageCommand(Guid oid)
    {
        // Reselecting the current image returns early, so points and flags are not recomputed.
        if (SelectedImage?.Oid == oid) return;
        SetSelectedImage(oid);
    }


}
