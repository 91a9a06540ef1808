/*
 * Exposes user settings with a load from the database and a Save, covering default group,
 * language, automatic ingredient fixing and optimization type.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Biz;

public interface IClassicUserSettings
{
    bool AutoFixIngredients { get; }

    OPTIMIZATION_TYPE OptimizationType { get; }

    Guid GetDefaultGroup();

    ColibriLanguage GetColibriLanguage();

    void SetLanguageCodeAndSave(ColibriLanguage colibriLanguage);

    void LoadFromDatabase();

    void Save();
}
