using System;
using System.Linq;
using System.Windows;
using System.Timers;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PreUninstall.Controls
{
    /// <summary>
    /// 支持区域元素的富文本
    /// </summary>
    public class RichTextBlock : TextBlock
    {
        /// <summary>
        /// 富文本内容
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        protected RichTextCollection RichTexts { get; set; } = new RichTextCollection();

        protected System.Timers.Timer _timer = new System.Timers.Timer(50) { AutoReset = false };

        public RichTextBlock()
        {
            _timer.Elapsed += OnTimer;
            Loaded -= RichTextBlock_Loaded;
            Loaded += RichTextBlock_Loaded;
        }

        private void Item_DecorationTextChangedEvent(object sender, EventArgs e)
        {
            UpdateGenerate();
        }

        /// <summary>
        /// 备注 :当Text的值从外部绑定的值发生变化时，触发生成
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void TextPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RichTextBlock rtb)
            {
                rtb.UpdateGenerate();
            }
        }

        /// <summary>
        /// 备注:控件加载完毕后需生成一个新的Style的Text
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RichTextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again, so the list is rebuilt from the current inlines.
            RichTexts.Clear();
            foreach (var item in Inlines)
            {
                if (item is RichText)
                {
                    RichTexts.Add(item as RichText);
                    (item as RichText).DecorationTextChangedEvent -= Item_DecorationTextChangedEvent;
                    (item as RichText).DecorationTextChangedEvent += Item_DecorationTextChangedEvent;
                }
            }
            GenerateText();
        }

        /// <summary>
        /// 生成区域文本
        /// </summary>
        public void GenerateText()
        {
            try
            {
                // Without declared RichText children, the existing inlines stay as they are.
                if (RichTexts.Count == 0) return; //文本框没有初始化区域元素时,不往下执行

                // A null Text is taken as empty, so it yields no segments.
                string txt = this.Text ?? string.Empty;
                // Splitting on all phrases gives the plain pieces between them. Empty pieces are
                // dropped.
                string[] plainPieces = txt.Split(RichTexts.Select(p => p.DecorationText).ToArray(), StringSplitOptions.RemoveEmptyEntries);
                // The mask is a character that neither the text nor any phrase holds, so a masked
                // spot is never matched again.
                char mask = '^';
                while (txt.Contains(mask) || RichTexts.Any(p => p.DecorationText.Contains(mask))) mask++;
                Dictionary<int, RichText> tempDic = new Dictionary<int, RichText>();
                foreach (RichText item in RichTexts)
                {
                    if (string.IsNullOrEmpty(item.DecorationText))
                    {
                        continue;
                    }

                    item.Length = item.DecorationText.Length;
                    while (txt.Contains(item.DecorationText))
                    {
                        int index = txt.IndexOf(item.DecorationText);
                        // The first occurrence uses the declared element itself. Each later
                        // occurrence gets a copy, so every position has its own element.
                        if (tempDic.ContainsValue(item))
                        {
                            RichText rt = TransExpV2<RichText, RichText>.Trans(item);
                            rt.StartIndex = index;
                            tempDic.Add(index, rt);
                        }
                        else
                        {
                            item.StartIndex = index;
                            tempDic.Add(index, item);
                        }
                        // Overwrite the match with the mask of the same length, so later indexes still
                        // line up with Text and the next IndexOf finds the next occurrence. For
                        // Text "ab cd ab" and phrase "ab", the first pass finds 0 and the masked
                        // text is "^^ cd ab", so the second pass finds 6.
                        txt = txt.Remove(index, item.Length).Insert(index, new string(mask, item.DecorationText.Length));
                    }
                }
                if (tempDic.Count == 0) return;

                foreach (string item in plainPieces)
                {
                    // Each plain piece takes its first occurrence that is still unmasked, and
                    // masking it stops a repeated piece from reusing the same spot.
                    if (txt.Contains(item))
                    {
                        int index = txt.IndexOf(item);
                        RichText rt = new RichText();
                        rt.BeginInit();
                        rt.StartIndex = index;
                        rt.Length = item.Length;
                        rt.DecorationText = item;
                        rt.EndInit();
                        tempDic.Add(rt.StartIndex,rt);
                        txt = txt.Remove(index, item.Length).Insert(index, new string(mask, item.Length));
                    }
                }

                // Sorting by start index makes the inlines follow the text order.
                tempDic = tempDic.OrderBy(o => o.Key).ToDictionary(o => o.Key, p => p.Value);
                Inlines.Clear();

                foreach (var item in tempDic)
                {
                    // This lets bindings on each segment resolve against the control's data
                    // context.
                    item.Value.DataContext = DataContext;
                    Inlines.Add(item.Value);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 生成区域文本
        /// </summary>
        public void UpdateGenerate()
        {
            // Restarting the timer means several changes within 50 ms cause only one rebuild.
            if (_timer.Enabled) _timer.Enabled = false;
            _timer.Start();
        }

        /// <summary>
        /// 无法实时更新的解决方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnTimer(object sender, ElapsedEventArgs e)
        {
            // The timer fires on a worker thread, so the rebuild is sent to the UI dispatcher.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => { GenerateText(); return; }));
        }

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text"
            , typeof(string), typeof(RichTextBlock), new PropertyMetadata(string.Empty, TextPropertyChangedCallback));
    }
}
