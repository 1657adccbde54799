/*
 * Draws an analog clock face. Sixty white tick marks are added to absoluteLayout once. Their
 * positions and the three hands' bounds are recomputed whenever the layout size changes, and a
 * dispatcher timer rotates the hands about sixty times a second from the local time. Hand sizes
 * come from HandParams as fractions of the face radius.
 */
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Dispatching;

namespace GuiView.Libs.Views
{
    public partial class DateTimeClock : ContentView
    {
        // --------------------------------------------------
        // Variables
        // --------------------------------------------------
        readonly BoxView[] tickMarks = new BoxView[60];

        /// <summary>
        /// Width and Height are fractions of the radius, and Offset is the share of the hand's
        /// length above the pivot, so the second hand's 1.10 length with 0.85 offset leaves a short
        /// tail behind the center.
        /// </summary>
        static readonly HandParams secondParams = new HandParams(
            width: 0.02,
            height: 1.10,
            offset: 0.85);

        static readonly HandParams minuteParams = new HandParams(
            width: 0.05,
            height: 0.80,
            offset: 0.90);

        static readonly HandParams hourParams = new HandParams(
            width: 0.125,
            height: 0.65,
            offset: 0.90);

        // --------------------------------------------------
        // 上面一级对象
        // --------------------------------------------------
        public DateTimeClock()
        {
            InitializeComponent();

            try
            {
                for (int index = 0; index < tickMarks.Length; index++)
                {
                    tickMarks[index] = new BoxView
                    {
                        Color = Colors.White
                    };
                    absoluteLayout.Children.Add(tickMarks[index]);
                }
                // The timer runs from construction, restarts whenever the view is loaded and stops
                // when it is unloaded.
                Timer = Application.Current!.Dispatcher.CreateTimer();
                
                // 创建一个 Dispatcher Time
                // 按每一帧更新一次表盘指针
                // 1000/60
                Timer.Interval = TimeSpan.FromSeconds(0.0166666666666666666666666666666666666666);
                Timer.Tick += OnTimerTick2;
                Timer.Start();
                Loaded += (s, e) => Timer?.Start();
                Unloaded += (s, e) => Timer?.Stop();
            }
            catch
            {
            }
        }

        // --------------------------------------------------
        // Properties
        // --------------------------------------------------
        IDispatcherTimer Timer { get; set; }
        private void OnTimerTick2(object? sender, EventArgs e)
        {
            // 获取当前实时时间
            DateTime dateTime = DateTime.Now;
            // 设置表盘角度
            hourHand.Rotation = (30 * (dateTime.Hour % 12)) + (0.5 * dateTime.Minute);
            // Hands move continuously: at 3:30 the hour hand sits at 30*3 + 0.5*30 = 105 degrees,
            // and the minute hand gains 0.1 degree per second.
            minuteHand.Rotation = (6 * dateTime.Minute) + (0.1 * dateTime.Second);
            double secondFraction = dateTime.Millisecond / 1000.0;
            
            // Sub-second motion is split at half a second: SpringIn eases the first half and
            // SpringOut the second, each scaled to half of the six-degree step, with the second
            // half shifted up by 0.5.
            if (secondFraction < 0.5)
            {
                secondFraction = 0.5 * Easing.SpringIn.Ease(secondFraction / 0.5);
            }
            else
            {
                secondFraction = 0.5 * (1 + Easing.SpringOut.Ease((secondFraction - 0.5) / 0.5));
            }
            secondHand.Rotation = (6 * (dateTime.Second + secondFraction));

        }
        // --------------------------------------------------
        // 绘制指针和表盘的响应函数
        // --------------------------------------------------
        void OnAbsoluteLayoutSizeChanged(object? sender, EventArgs args)
        {
            Point center = new Point(
                absoluteLayout.Width / 2,
                absoluteLayout.Height / 2);

            // Taking 0.45 of the smaller side keeps the round face inside the layout whatever its
            // aspect ratio.
            double radius = 0.45 * Math.Min(absoluteLayout.Width, absoluteLayout.Height);

            for (int index = 0; index < tickMarks.Length; index++)
            {
                // Every fifth mark, at the hour positions, is twice as wide as the others.
                double width = radius / (index % 5 == 0 ? 15 : 30);
                double angle = index * 2 * Math.PI / tickMarks.Length;

                // Angles run clockwise from twelve o'clock, so x uses sine and y subtracts cosine
                // because screen y grows downward; index 15 gives pi/2 and lands at three o'clock,
                // and half the width is subtracted to center each mark.
                double x = center.X + (radius * Math.Sin(angle)) - (width / 2);
                double y = center.Y - (radius * Math.Cos(angle)) - (width / 2);

                AbsoluteLayout.SetLayoutBounds(tickMarks[index], new Rect(x, y, width, width));
                tickMarks[index].Rotation = 180 * angle / Math.PI;
            }

            LayoutHand(secondHand, secondParams, center, radius);
            LayoutHand(minuteHand, minuteParams, center, radius);
            LayoutHand(hourHand, hourParams, center, radius);
        }

        void LayoutHand(BoxView boxView, HandParams handParams, Point center, double radius)
        {
            double width = handParams.Width * radius;
            double height = handParams.Height * radius;
            double offset = handParams.Offset;
            // The top edge sits offset*height above the center and AnchorY equals offset, so
            // rotation pivots at the face center.
            AbsoluteLayout.SetLayoutBounds(boxView, new Rect(center.X - 0.5 * width, center.Y - offset * height, width, height));
            boxView.AnchorY = handParams.Offset;
        }

        struct HandParams
        {
            public HandParams(double width, double height, double offset) : this()
            {
                this.Width = width;
                this.Height = height;
                this.Offset = offset;
            }

            public double Width { private set; get; }

            public double Height { private set; get; }

            public double Offset { private set; get; }
        }
    }
}
