using UnityEngine;
using System.Collections.Generic;
using EvriNex.Infrastructure;
using System;
using EvriNex.Content;
using EvriNex.Player;
using SolleTo.Infrastructure.FileSystem;
using SolleTo.Infrastructure;
using EvriNex.Managers;
using Extensions;

/// <summary>
/// Класс для общего взаимодействия c скинами.
/// </summary>
public class SkinManager {

  //Менеджер для загрузки иконок скинов.
  private FilesManager filesManager_;

  //Менеджер для работы с очередями.
  private QueueManager queueManager_;

  //Менеджер для работы с моделью игрока.
  private MyPlayerManager myPlayerManager_;

  //Очередь задач для последовательного выполения.
  private TaskQueue queue_;

  //Шаблон клетки скина для создания новых кнопок.
  private CreateCharacterButtonHierarchy skinCellPrefab_;

  //Словарь аватар кнопок по их id.
  public Dictionary<int, CreateCharacterButtonHierarchy> AvatarButtons = new Dictionary<int, CreateCharacterButtonHierarchy>();

  //Событие переключения скина.
  public event Action<SkinEntryView> SkinToggled;

  //Событие обновления превью скина.
  public event Action PreviewUpdated;

  //Стартовый скин.
  public SkinEntryView StartSkin { get; private set; }

  /// <summary>
  /// Конструктор - получение необходимых менеджеров, создание очереди задач.
  /// </summary>
  public SkinManager()
  {
    // The managers are fetched once here, so they must already be registered when a SkinManager is
    // created.
    SingletonManager.Get( out filesManager_ );
    SingletonManager.Get( out queueManager_ );
    SingletonManager.Get( out myPlayerManager_ );

    // The icon load tasks and the preview updates both go on this one Unity-thread queue. Each
    // update is queued after its own load task.
    queue_ = queueManager_.AddUnityThreadQueue();
  }

  /// <summary>
  /// Добавление скина.
  /// </summary>
  /// <param name="skin">Данные скина.</param>
  /// <param name="prefab">Шаблон <see cref="CreateCharacterButtonHierarchy"/>.</param>
  public void AddSkin( SkinEntryView skin, CreateCharacterButtonHierarchy prefab )
  {
    // The button is built before the id is registered, so a failure in Add leaves the button in
    // the grid.
    CreateCharacterButtonHierarchy button = SetButton( skin, prefab );

    // Dictionary.Add throws on a duplicate key, so each skin id may be added only once.
    AvatarButtons.Add( skin.skinData.id, button );

    // Создание задачи на загрузку.
    FileHolder fileholder = filesManager_.AddLoadTask(skin.skinData.GetFullPreviewPicturePath(), FileType.Texture, queue_, true, true);

    // Отправка задачи в общую очередь.
    queueManager_.AddTask( () => UpdatePreviewImage( button, fileholder ), queue_ );
  }

  /// <summary>
  /// Переключение кнопки с активной на обычную.
  /// </summary>
  /// <param name="id">ID скина.</param>
  public void ToggleButton( int id )
  {
    // Only the button with a matching id is toggled on. An id not in the dictionary turns every
    // button off.
    foreach (var avatarButton in AvatarButtons)
    {
      var button = avatarButton.Value;
      button.SetToggle( avatarButton.Key == id );
      // The price of the chosen skin is only hidden here. Buttons that lose the toggle do not get
      // their price shown again.
      if(avatarButton.Key == id)
        button.priceWidget.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Обновление иконки скина.
  /// </summary>
  /// <param name="prefab">Клетка скина.</param>
  /// <param name="fileHolder">Задача на загрузку иконки.</param>
  private void UpdatePreviewImage( CreateCharacterButtonHierarchy prefab, FileHolder fileHolder )
  {
    // This expects the load to have produced loadedTexture. Width and height are read from it
    // right away.
    Debug.LogFormat( "UpdatePreviewImage {0} {1}x{2}", fileHolder.fileGetter.Address, fileHolder.loadedTexture.width, fileHolder.loadedTexture.height );

    // The sprite covers the whole texture with a centred pivot, e.g. a 64x64 icon gives
    // Rect(0,0,64,64).
    prefab.sprite.sprite2D = Sprite.Create( fileHolder.loadedTexture, new Rect( 0, 0, fileHolder.loadedTexture.width,fileHolder.loadedTexture.height ), new Vector2( 0.5f, 0.5f ) );

    // This fires once per loaded icon, so listeners lay out the grid again after every icon.
    PreviewUpdated.SafeInvoke();
  }

  /// <summary>
  /// Создание аватар кнопки для скина.
  /// </summary>
  /// <param name="skin">Данные скина.</param>
  /// <param name="prefab">Клетка скина.</param>
  /// <returns>Аватар кнопка.</returns>
  private CreateCharacterButtonHierarchy SetButton(SkinEntryView skin, CreateCharacterButtonHierarchy prefab)
  {
    CreateCharacterButtonHierarchy avatarButton;

    // Если это первый скин, то используем имеющуюся кнопку из шаблона.
    if (skinCellPrefab_ == null) 
    {
      skinCellPrefab_ = prefab;
      avatarButton = skinCellPrefab_;
    // Если нет, то создаем новую кнопку.
    } else 
    {
      avatarButton = GameObject.Instantiate(skinCellPrefab_);
      // worldPositionStays false keeps the clone's local layout, so it sits in the same grid as
      // the template.
      avatarButton.transform.SetParent(skinCellPrefab_.transform.parent, false);
    }

    // Настройки отображения цены кнопки.
    if (skin.skinData.money_cnt > 0)
    {
      avatarButton.priceLabel.text = skin.skinData.money_cnt.ToString();
    }
    // The price is shown only for skins that are not bought and cost more than zero.
    avatarButton.priceWidget.gameObject.SetActive(!skin.isBought && skin.skinData.money_cnt > 0);
    
    // Устанавливаем тип денежных единиц.
    avatarButton.SetMoneyType(skin.skinData.money_type);

    // Добавление действия при нажатии кнопки.
    ButtonSet.Up( avatarButton.toggleButton, () => ToggleSkin( skin ) );
    // The button of the player's current skin starts toggled on.
    avatarButton.SetToggle( skin.skinData.id == myPlayerManager_.model.SkinId );

    // The first skin whose id matches the player's SkinId becomes StartSkin. It stays null if no
    // skin matches.
    StartSkin = StartSkin ?? (skin.skinData.id == myPlayerManager_.model.SkinId ? skin : null);

    return avatarButton;
  }

  /// <summary>
  /// Вызов события переключения скина.
  /// </summary>
  /// <param name="skin">Данные скина.</param>
  private void ToggleSkin( SkinEntryView skin )
  {
    SkinToggled.SafeInvoke( skin );
  }
}
