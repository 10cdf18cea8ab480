/*
 * Browses the localization terms of the first I2 Localization source one term at a time. The popup
 * menu picks a category and the language buttons pick a language. Once both are set,
 * FillWithLanguage collects the matching terms and SetData shows the current one, while the arrow
 * buttons page through them.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class LocViewer : MonoBehaviour
{
	[SerializeField] private UILabel keyLabel;

	[SerializeField] private UILabel valueLabel;

	[SerializeField] private UILabel pageLabel;

	[SerializeField] private UIEventButton leftButton;

	[SerializeField] private UIEventButton rightButton;

	[SerializeField] private UILabel currentLanguageLabel;

	[SerializeField] private LocButton[] buttons;

	[SerializeField] private UIPopupList menu;

	[SerializeField] private UILabel menuLabel;

	private int language = -1;

	private string category;

	private readonly List<TermData> termsToDisplay = new List<TermData>();

	private int currentPage;

	private void Start()
	{
		var currentLanguage = LocalizationManager.CurrentLanguage;
		var source = LocalizationManager.Sources[0];
		menu.items = source.GetCategories(false, null);

		EventDelegate.Add(menu.onChange, MenuChanged);
		menuLabel.text = "ChooseTab";

		foreach (var button in buttons)
		{
			button.Click += UIEventButton_Click;
		}

		rightButton.Click += RightButton_Click;

		leftButton.Click += LeftButton_Click;
	}

	private void RightButton_Click()
	{
		if (currentPage + 1 >= termsToDisplay.Count)
		{
			return;
		}

		currentPage++;
		SetData(termsToDisplay[currentPage]);
	}

	private void LeftButton_Click()
	{
		if (currentPage == 0)
		{
			return;
		}

		currentPage--;
		SetData(termsToDisplay[currentPage]);
	}

	private void MenuChanged()
	{
		currentPage = 0;
		menuLabel.text = menu.value;
		category = menu.value;
		FillWithLanguage();
	}

	private void UIEventButton_Click(LocLang lang)
	{
		currentLanguageLabel.text = string.Format("Current: {0}", lang);
		// The LocLang value doubles as the column index into each term's Languages array, so the
		// enum order must match the source's language order. A language switch keeps currentPage,
		// so the same term is shown in the new language.
		language = (int) lang;
		FillWithLanguage();
	}

	private void FillWithLanguage()
	{
		if (language < 0 || string.IsNullOrEmpty(category))
		{
			return;
		}

		termsToDisplay.Clear();
		var srouce = LocalizationManager.Sources[0];
		foreach (var data in srouce.mTerms)
		{
			// Prefix match: category "UI" also takes a term such as "UI2/Title".
			if (data.Term.StartsWith(category))
			{
				termsToDisplay.Add(data);
			}
		}
		SetData(termsToDisplay[currentPage]);
	}

	private void SetData(TermData data)
	{
		if (language < 0 || string.IsNullOrEmpty(category))
		{
			return;
		}

		keyLabel.text = data.Term;
		valueLabel.text = data.Languages[language];
		pageLabel.text = string.Format("{0}/{1}", currentPage + 1, termsToDisplay.Count);
	}
}
