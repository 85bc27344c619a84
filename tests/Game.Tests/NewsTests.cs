/*
 * Checks the news dialog and the paged tutorial cards that one news item opens. Each test builds
 * and disposes its own fixture with using. The dialog is opened by tapping the HUD news button,
 * then frames are polled until both news rows exist. Expected titles, descriptions and card texts
 * are read from the server's seed data rather than written out, so the tests follow the seed. Card
 * checks cover spacing, which buttons each position shows, how far the strip moves per tap, and
 * that reopening starts over.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using data;
using UnityEngine;
using util;
using Xunit;

// Each test runs the scene past the tutorial (its dialogs would queue the news dialog).
public class NewsTests
{
    /// <summary>
    /// Taps with UICamera directly, without the fixture's extra frames. The rows appear only after
    /// the server answers, so this polls until exactly two exist.
    /// </summary>
    static NewsItem[] OpenNews(GameFixture game)
    {
        UICamera.Tap(GameScene.instance.anchor.transform.Find("HUD/newsBtn").gameObject);
        NewsItem[] items = null;
        Assert.True(game.RunUntil(() => (items = GameScene.instance.newsDialog.GetComponentsInChildren<NewsItem>()).Length == 2));
        return items;
    }

    /// <summary>
    /// The true argument includes inactive cards, so a hidden card still counts.
    /// </summary>
    static DynamicTutorialItem[] Cards() => GameScene.instance.tutorialDialogDynamic.tutorialObjects.GetComponentsInChildren<DynamicTutorialItem>(true);

    static bool Active(UIButton b) => b.gameObject.activeSelf;

    [Fact]
    public void NewsDialogShowsACardPerNewsWithItsImages()
    {
        using (var game = GameFixture.PastTutorial())
        {
            NewsItem[] items = OpenNews(game);
            Assert.True(GameScene.instance.newsDialog.IsOpen);
            var seed = game.State.Data["news"].AsArray();
            Assert.Equal(seed.Select(n => (string)n["title"]), items.Select(i => i.title.text));
            Assert.Equal(seed.Select(n => (string)n["descrpition"]), items.Select(i => i.desc.text));
            // Only the second news item has a tutorial, so only its button is shown.
            Assert.False(items[0].tutorialBtn.gameObject.activeSelf);
            Assert.True(items[1].tutorialBtn.gameObject.activeSelf);
            Assert.True(game.RunUntil(() => items.All(i => i.texture.mainTexture != null)));
            // The three pictures are also written as files under the news folder's "2" subfolder,
            // so the test waits for each file.
            Assert.True(game.RunUntil(() => Enumerable.Range(1, 3).All(n => File.Exists(UtilConstants.NEWS_PATH + "/2/" + n + ".png"))));
            Assert.Contains("get_news", game.State.Log);
        }
    }

    [Fact]
    public void TutorialButtonOpensPagedCardsThatMoveAndClose()
    {
        using (var game = GameFixture.PastTutorial())
        {
            NewsItem[] items = OpenNews(game);
            UICamera.Tap(items[1].tutorialBtn.gameObject);
            TutorialDialogDynamic dialog = GameScene.instance.tutorialDialogDynamic;
            Assert.False(GameScene.instance.newsDialog.IsOpen);
            Assert.True(dialog.IsOpen);
            DynamicTutorialItem[] cards = Cards();
            Assert.Equal(3, cards.Length);
            Assert.Equal(game.State.Data["news"][1]["texts"].AsArray().Select(t => (string)t), cards.Select(c => c.text.text));
            // The gap between the first two cards is one card width. The third card must sit one
            // more width on, to three decimals.
            float width = cards[1].transform.position.x - cards[0].transform.position.x;
            Assert.True(width > 0);
            Assert.Equal(cards[1].transform.position.x + width, cards[2].transform.position.x, 3);
            Assert.True(game.RunUntil(() => cards.All(c => c.picture.mainTexture != null)));

            // The first card has no left button, and only the last card shows finish in place of
            // right and skip.
            Assert.False(Active(cards[0].leftBtn));
            Assert.True(Active(cards[0].rightBtn) && Active(cards[0].skipBtn) && !Active(cards[0].finishBtn));
            Assert.True(Active(cards[1].leftBtn) && Active(cards[1].rightBtn) && Active(cards[1].skipBtn) && !Active(cards[1].finishBtn));
            Assert.True(Active(cards[2].leftBtn) && !Active(cards[2].rightBtn) && !Active(cards[2].skipBtn) && Active(cards[2].finishBtn));

            Transform strip = dialog.tutorialObjects.transform;
            float x0 = strip.position.x;
            // Each right tap slides the strip left by one width, and 0.6 s lets the move finish.
            // After two taps it is at x0 - 2w; one left tap brings it back to x0 - w.
            UICamera.Tap(cards[0].rightBtn.gameObject);
            EngineLoop.RunSeconds(0.6f);
            UICamera.Tap(cards[1].rightBtn.gameObject);
            EngineLoop.RunSeconds(0.6f);
            Assert.Equal(x0 - 2 * width, strip.position.x, 3);
            UICamera.Tap(cards[2].leftBtn.gameObject);
            EngineLoop.RunSeconds(0.6f);
            Assert.Equal(x0 - width, strip.position.x, 3);
            // Finish both closes the dialog and deactivates its object.
            UICamera.Tap(cards[2].finishBtn.gameObject);
            Assert.False(dialog.IsOpen);
            Assert.False(dialog.gameObject.activeSelf);

            // Opened again, the strip starts over at the first card with a fresh set of cards.
            UICamera.Tap(GameScene.instance.anchor.transform.Find("HUD/newsBtn").gameObject);
            Assert.True(game.RunUntil(() => GameScene.instance.newsDialog.GetComponentsInChildren<NewsItem>().Length == 2));
            UICamera.Tap(GameScene.instance.newsDialog.GetComponentsInChildren<NewsItem>()[1].tutorialBtn.gameObject);
            Assert.Equal(3, Cards().Length);
            // A zero local x shows the strip was reset to the first card.
            Assert.Equal(0f, strip.localPosition.x);
            UICamera.Tap(Cards()[0].skipBtn.gameObject);
            Assert.False(dialog.IsOpen);
        }
    }
}
