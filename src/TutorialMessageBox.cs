/*
 * Types a message into a Text one character at a time, splitting it into pages that fit the box.
 * SetMessage loads the text and shows the box, and Update prints one character every MessageSpeed
 * seconds. Enter either finishes the current page at once or, when a page is done, starts the next
 * one; at the end it calls the finish callback and hides the box. A page ends when adding a
 * character makes the text reach the height limit computed in Start.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class TutorialMessageBox : MonoBehaviour
{
	private enum Status
	{
		None,
		OutMessage,
		NextWait
	};

	public delegate void FinishDelegate();

	[SerializeField]
	private Text		messageText;
	[SerializeField]
	private Image		nextImage;

	private RectTransform	messageTextRectTransform;
	/// <summary>
	/// Box height plus text height from their sizeDelta values; a character that brings
	/// preferredHeight to this value or beyond starts a new page.
	/// </summary>
	private float			messageTextLimitHeight;

	private StringBuilder	message			= new StringBuilder(string.Empty);
	public float				MessageSpeed	= 0.05f;
	private Status			status;
	private float			messageWaitTimer;

	private FinishDelegate	finishCallback;

	public void SetMessage(string str, FinishDelegate finishCallback)
	{
		messageText.fontStyle = FontStyle.Normal;
		this.finishCallback = finishCallback;
		this.message = new StringBuilder(str);
		this.messageText.text = string.Empty;

		SetNextImageEnabled(false);
		messageWaitTimer = 0f;
		status = Status.OutMessage;

		gameObject.SetActive(true);
	}

	public void Enter()
	{
		if (this.status == Status.NextWait)
		{
			if (0 < this.message.Length)
			{
				this.messageText.text = string.Empty;

				SetNextImageEnabled(false);
				messageWaitTimer = 0f;
				status = Status.OutMessage;
			}
			else
			{
				status = Status.None;

				if (finishCallback != null)
				{
					finishCallback();
				}

				gameObject.SetActive(false);
			}
		}
		else if (this.status == Status.OutMessage)
		{
			while (0 < message.Length)
			{
				if (!this.OutputChar())
				{
					break;
				}
			}

			SetNextImageEnabled(true);

			status = Status.NextWait;
		}
	}

	private bool AddChar(char c)
	{
		this.messageText.text += c;
		return messageText.preferredHeight < messageTextLimitHeight;
	}

	private void RemoveLastChar()
	{
		string text = messageText.text;
		messageText.text = text.Remove(text.Length - 1, 1);
	}

	private void SetNextImageEnabled(bool enable)
	{
		if (null != this.nextImage)
		{
			nextImage.enabled = enable;
		}
	}

	/// <summary>
	/// On overflow the character is taken back off the display and stays queued for the next page,
	/// except a newline, which is dropped so the next page doesn't begin blank.
	/// </summary>
	private bool OutputChar()
	{
		char nextChar = message[0];
		bool added = AddChar(nextChar);

		if (!added)
		{
			if (nextChar == '\n')
			{
				message.Remove(0, 1);
			}

			RemoveLastChar();
			SetNextImageEnabled(true);

			status = Status.NextWait;
		}
		else
		{
			message.Remove(0, 1);
		}

		return added;
	}

	private void Update()
	{
		switch (status)
		{
			case Status.OutMessage:
				messageWaitTimer -= Time.deltaTime;

				// The timer starts at 0, so the first character appears on the first frame; at
				// 0.05 seconds each, that is 20 characters per second.
				if (messageWaitTimer <= 0f)
				{
					if (0 < message.Length)
					{
						this.OutputChar();
					}
					else
					{
						this.SetNextImageEnabled(true);
						this.status = Status.NextWait;
					}

					this.messageWaitTimer = MessageSpeed;
				}

				break;
		}
	}

	private void Start()
	{
		this.messageTextRectTransform = messageText.GetComponent<RectTransform>();
		RectTransform rectTransform = GetComponent<RectTransform>();
		this.messageTextLimitHeight = rectTransform.sizeDelta.y + messageTextRectTransform.sizeDelta.y;
		SetNextImageEnabled(false);
	}
}
