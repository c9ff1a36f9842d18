/* A stand-in for the iOS app's native ad and medal-shop calls (iphone.cs: admob, medalShop, medalShopIsEnd).
   It shows no ad and sells nothing: no shop is shown, so the shop is over at once with nothing bought.
   It keeps the last language and ids passed so a test can check they were passed on. */
#include <string.h>

static char lastAd[256], lastIds[1024];
static int lastLang = -1;

void admob(const char *idd) { strncpy(lastAd, idd ? idd : "", sizeof lastAd - 1); }
void medalShop(int b, const char *ids) { lastLang = b; strncpy(lastIds, ids ? ids : "", sizeof lastIds - 1); }
int medalShopIsEnd(void) { return 1; }

const char *iphoneLastAd(void) { return lastAd; }
const char *iphoneLastIds(void) { return lastIds; }
int iphoneLastLang(void) { return lastLang; }
