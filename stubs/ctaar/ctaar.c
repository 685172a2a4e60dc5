/* Stand-in for the native card tracker ctaar: finds the cards in a BGR frame and gives each one's pose. */
/* A card is a patch of pixels with blue 0, green 255 and red = card id (1..255); its pose has no rotation and */
/* sits at depth 50, x and y being the patch centre's offset from the frame centre at 10 pixels a unit. */
#include <string.h>

static int w, h;

void init(int width, int height)
{
	w = width;
	h = height;
}

void process(const int *image, double *transMat)
{
	static double sx[256], sy[256], n[256];
	int i, id, slot = 0;
	memset(sx, 0, sizeof sx);
	memset(sy, 0, sizeof sy);
	memset(n, 0, sizeof n);
	memset(transMat, 0, 160 * sizeof(double));
	for (i = 0; i < w * h; i++) {
		const int *p = image + i * 3;
		if (p[0] == 0 && p[1] == 255 && p[2] > 0 && p[2] < 256) {
			sx[p[2]] += i % w;
			sy[p[2]] += i / w;
			n[p[2]]++;
		}
	}
	for (id = 1; id < 256 && slot < 10; id++) {
		double *m;
		if (n[id] == 0)
			continue;
		m = transMat + 16 * slot++;
		m[0] = m[5] = m[10] = 1;
		m[12] = (sx[id] / n[id] + 0.5 - w / 2.0) / 10;
		m[13] = (sy[id] / n[id] + 0.5 - h / 2.0) / 10;
		m[14] = 50;
		m[15] = id;
	}
}
