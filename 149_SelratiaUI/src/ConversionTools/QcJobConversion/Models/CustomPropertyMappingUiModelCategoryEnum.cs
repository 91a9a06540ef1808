/*
 * Three categories numbered from 1: Job is 1, Target 2 and Sample 3, so the default value 0
 * matches none of them.
 */
using ObriLin.Core.Notification;
using System.ComponentModel.DataAnnotations;
using Selratia.Framework.Collections;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.ConversionTools.QcJobConversion.Models
{
    public enum CustomPropertyMappingUiModelCategoryEnum
    {
        Job = 1,
        Target,
        Sample
    }
}
