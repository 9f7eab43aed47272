using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Options screen: local parameters are edited through cache copies, then committed to the general
/// parameters on Apply, or thrown away on Cancel, when the screen is disabled.
/// </summary>
public class TemplateOptions : TemplateMenu
{
    private enum State { UNKNOWN, APPLY, CANCEL };

    // многоразовые ссылки на все настройки
    private List<IParameter> mGeneralParameters = new List<IParameter>();

    // одноразовые ссылки на все настройки
    private List<IParameter> mLocalParameters = new List<IParameter>();

    // буферные параметры для локального изменения
    private List<IParameter> mCacheParameters = new List<IParameter>();

    // привязки между основными параметрами и общими
    private List<IBinding> mGeneralBindings = new List<IBinding>();

    // привязки между основными параметрами и кеширующими
    private List<IBinding> mChacheBindings = new List<IBinding>();

    // текущее состояние
    private State mCurrentState;

    public override void OnStart()
    {
        // Собираем ссылки на параметры, которые имеются локально внутри самого меню
        mLocalParameters.AddRange(GetChildrenTemplate<TemplateParameter>().Cast<IParameter>());

        // Ищем основные параметры в общем хранилище TemplateOption, если они не будут найдены, то же самое сработает и для их родителей
        foreach (var localParameter in mLocalParameters)
        {
            // Получаем имя данного изменяемого параметра
            var generalName = localParameter.Name;

            // Ищем общие изменяемые параметры
            var generalParameter = Parent.ResolveTemplate<TemplateParameter>(generalName);

            // Сохраняем общие параметры в отдельный список
            mGeneralParameters.Add(generalParameter);

            // Делаем автоматический байндинг между значениями 
            var binding = new BindingAuto(generalParameter, localParameter);
            mGeneralBindings.Add(binding);

            // Сразу же применяем значения между основным и кеширующим параметром
            binding.ApplyPrimary();
        }

        // генерим промежуточные значения
        foreach (var localParameter in mLocalParameters)
        {
            var cacheParameter = new ParameterBase() { Name = localParameter.Name };
            mCacheParameters.Add(cacheParameter);

            // Делаем декларативный байдинг
            var binding = new BindingManual(localParameter, cacheParameter);
            mChacheBindings.Add(binding);

            // Сразу же применяем значения между основным и кеширующим параметром
            binding.ApplyPrimary();
        }
    }

    // Применяем текущие параметры и закрываем окно
    public void Apply()
    {
        // Устанавливаем статус, что необходимо отобразить изменения
        mCurrentState = State.APPLY;
    }

    // Не применяем текущие параметры и закрываем окно
    public void Cancel()
    {
        // Устанавливаем статус, что необходимо не отображать изменения
        mCurrentState = State.CANCEL;
    }

    /// <summary>
    /// Each time the screen opens, the state is reset, so closing it without Apply or Cancel
    /// changes nothing, and the cache is refreshed from the local values.
    /// </summary>
    void OnEnable()
    {
        // Сбрасываем текущий статус
        mCurrentState = State.UNKNOWN;

        // Сброс все неактивных значений
        mChacheBindings.ForEach(b => b.ApplyPrimary());
    }

    void OnDisable()
    {
        // Если установлен GENERAL, то надо аплаить значения cache -> general
        if (mCurrentState == State.APPLY)
        {
            // The order matters: local is committed to general first, then the new local value is
            // recorded as the cache.
            mGeneralBindings.ForEach(b => b.ApplySecondary());
            mChacheBindings.ForEach(b => b.ApplyPrimary());
        }
        // Если установлен CANCEL то надо только сбросить значения обратно
        else if (mCurrentState == State.CANCEL)
        {
            // The local values are restored from the cache snapshot taken when the screen opened.
            mChacheBindings.ForEach(b => b.ApplySecondary());
        }
    }
}
